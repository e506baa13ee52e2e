using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// The app-wide scene loader; it also records which scene is current.
	/// </summary>
	public static class ApplicationSceneLoader
	{
		public static SceneType currentScene { get; set; }

		public static void LoadSceneAsync(string sceneName, AsyncSceneLoader.LoadSceneHandler onLoaded) {
			GameObject loaderObject = new GameObject("AsyncSceneLoader");
			loaderObject.AddComponent<AsyncSceneLoader>().LoadScene(sceneName, onLoaded);
		}
	}
}
