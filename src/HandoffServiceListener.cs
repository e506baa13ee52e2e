/*
 * Handles incoming string-argument callbacks. One loads the menu scene, one starts a game through
 * the Root object's start button, and one saves game progress. The signal and progress data are
 * resolved on every access from the first context's injection binder, and they come back null when
 * that context is not an EvliyaContext.
 */
using UnityEngine;

using strange.extensions.context.impl;
using strange.extensions.mediation.impl;

using net.fendenor.mobile.evliya;

namespace net.fendenor.mobile.evliya {
	public class HandoffServiceListener : View {
		
		private GameDidPauseSignal gameDidPauseSignal { get { return (MainContext.firstContext as EvliyaContext) != null ? ((MainContext.firstContext as EvliyaContext).injectionBinder.GetInstance<GameDidPauseSignal>()) : null; } }
		private GameProgressData gameProgressData { get { return (MainContext.firstContext as EvliyaContext) != null ? ((MainContext.firstContext as EvliyaContext).injectionBinder.GetInstance<GameProgressData>()) : null; } }
		
		public void OnUserActivityWasContinued(string msg) {
			Debug.Log ("OnUserActivityWasContinued");
			ApplicationSceneLoader.LoadSceneAsync("MenuScene", SceneDidLoad);
		}
		
		private void SceneDidLoad()
		{
			
		}
		
		public void OnContinuationFromState(string msg) {
			GameObject.Find ("Root").GetComponentInChildren<StartButton> ().StartGame (false);
		}
		
		public void UserActivityWillSave(string msg) {
			Debug.Log ("UserActivityWillSave");
			GameObject root = GameObject.Find ("Root");
			StartButton startButton = root != null ? root.GetComponentInChildren<StartButton> () : null;
			// A missing Root or start button counts as not loading. A save happens only when
			// progress data exists and no game is being loaded.
			bool isStartingGame = startButton != null && startButton.isLoadingGame;
			if (gameProgressData != null && !isStartingGame) {
				gameProgressData.SaveProgressData();
			}
		}
	}
}
