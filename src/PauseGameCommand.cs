/*
 * Pauses the run by freezing time and game audio. It then plays UI music, shows the pause view,
 * saves progress and frees unused assets. ResumeGameCommand reverses the time and audio steps.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;

	public class PauseGameCommand : strange.extensions.command.impl.Command {
		[Inject]
		public PauseView pauseView	{ get; set; }

		[Inject]
		public GameProgressData progressData { get; set; }

		[Inject]
		public UISoundManager uiSoundManager	{ get; set; }

		public override void Execute() {
			Time.timeScale = 0f;
			AudioListener.pause = true;
			uiSoundManager.PlayMusic();
			pauseView.Show();
			progressData.SaveProgressData();
			Resources.UnloadUnusedAssets();
		}
	}
}
