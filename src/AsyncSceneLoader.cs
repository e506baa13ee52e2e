using System.Collections;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Loads a scene in a coroutine and calls the handler once it is loaded; it lives across the load
	/// and removes itself afterwards.
	/// </summary>
	public class AsyncSceneLoader : MonoBehaviour
	{
		public delegate void LoadSceneHandler();

		public void LoadScene(string sceneName, LoadSceneHandler onLoaded) {
			DontDestroyOnLoad(gameObject);
			StartCoroutine(Load(sceneName, onLoaded));
		}

		IEnumerator Load(string sceneName, LoadSceneHandler onLoaded) {
			yield return Application.LoadLevelAsync(sceneName);
			// LoadSceneCommand froze time for the load.
			Time.timeScale = 1f;
			if (onLoaded != null) {
				onLoaded();
			}
			Destroy(gameObject);
		}
	}
}
