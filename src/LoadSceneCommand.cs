/*
 * Starts an asynchronous scene load. It freezes time, shows the loading widget on the given object
 * and begins the load. It also records the target scene type and allows both ad services to show
 * ads only when the target is the menu scene.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;

	public class LoadSceneCommand : strange.extensions.command.impl.Command {
		[Inject]
		public string sceneName		{ get; set; }

		[Inject]
		public AsyncSceneLoader.LoadSceneHandler loadSceneHandler		{ get; set; }

		[Inject]
		public GameObject childGameObject		{ get; set; }

		[Inject]
		public LoadingWidgetManager loadingWidgetManager		{ get; set; }


		public override void Execute() {
			// A time scale of 0 halts scaled-time updates during the load; this command does not
			// restore it.
			Time.timeScale = 0f;

			loadingWidgetManager.OpenLoadingWidget(childGameObject, 0f);
			ApplicationSceneLoader.LoadSceneAsync(sceneName, loadSceneHandler);

			// The scene type is recorded right after the load starts, before the load finishes.
			ApplicationSceneLoader.currentScene = GetCurrentSceneType(sceneName);
			ChartboostService.shouldDisplayAd = string.Equals(sceneName, "MenuScene");
			AdmobService.shouldDisplayAd = string.Equals(sceneName, "MenuScene");

		}

		/// <summary>
		/// Names must match exactly, case included; any other name maps to UnknownScene.
		/// </summary>
		private SceneType GetCurrentSceneType(string sceneName) {
			if (string.Equals(sceneName, "MenuScene")) {
				return SceneType.MenuScene;
			} else if(string.Equals(sceneName, "GameScene")) {
				return SceneType.GameScene;
			} else if(string.Equals(sceneName, "TutorialScene")) {
				return SceneType.TutorialScene;
			} else {
				return SceneType.UnknownScene;
			}
		}
	}
}
