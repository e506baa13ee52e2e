/*
 * Unity view that turns game input into signals. Escape pauses a running game, opens the quit
 * warning when the game is already paused, or returns from the tutorial to the menu scene. The
 * public Up, Down, Slide and Throw methods dispatch swipe and tap signals for their callers.
 * CheckForControllers polls joystick names once a second to track whether a controller is
 * connected.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace net.fendenor.mobile.evliya
{
	public class InputManager : strange.extensions.mediation.impl.View
	{
		[Inject]
		public TapSignal tapSignal {get;set;}

		[Inject]
		public SwipeSignal swipeSignal {get;set;}

		[Inject]
		public GameProgressData gameProgressData {get;set;}

		[Inject]
		public GameDidPauseSignal gameDidPauseSignal {get;set;}

		[Inject]
		public LoadSceneSignal loadSceneSignal {get;set;}

		public bool controllerConnected;

		protected override void Awake () {
			base.Awake();
		}

		/// <summary>
		/// Endless loop; connection state changes are logged only when they happen, and screen
		/// sleep is turned off when a controller appears.
		/// </summary>
		IEnumerator CheckForControllers () {
			while (true) {
				string[] controllers = Input.GetJoystickNames ();
				
				if (!controllerConnected && controllers.Length > 0) {
					controllerConnected = true;
					Screen.sleepTimeout = SleepTimeout.NeverSleep; //To Disable screen fade while using controller
					Debug.Log ("Controller Connected");
				} else if (controllerConnected && controllers.Length == 0) {
					controllerConnected = false;
					Debug.Log ("Controller Disconnected");
				}
				
				yield return new WaitForSeconds (1f);
			}
		}
		
		void Update () {
			// Escape is handled only between game start and game end.
			if (gameProgressData != null && gameProgressData.didGameStart && !gameProgressData.didGameEnd) {

				if (Input.GetKeyDown (KeyCode.Escape)) {
					if (gameProgressData.gameType == GameType.GAME) {
						if (gameProgressData.isGamePaused) {
							// While paused, Escape asks for confirmation through the PauseView
							// found in the scene; if there is none, nothing happens.
							PauseView pauseView = GameObject.FindObjectOfType<PauseView>();

							if(pauseView != null){
								pauseView.ShowGameQuitWarningPopup();
							}                        
						} else {
							gameDidPauseSignal.Dispatch();
						}
					} else if (gameProgressData.gameType == GameType.TUTORIAL) {
						// This view's GameObject is passed along with an empty completion
						// callback.
						loadSceneSignal.Dispatch("MenuScene", SceneDidLoad, this.gameObject);
					}
				}
			}
			
			if (gameProgressData == null || !gameProgressData.didGameStart || gameProgressData.isGamePaused) {
				return;
			}


		}

		public void Up () {
			swipeSignal.Dispatch (SwipeDirection.Up);
		}
		
		public void Down () {
			swipeSignal.Dispatch (SwipeDirection.Down);
		}
		
		/// <summary>
		/// Slide is sent as a right swipe.
		/// </summary>
		public void Slide () {
			swipeSignal.Dispatch (SwipeDirection.Right);
		}
		
		public void Throw () {
			tapSignal.Dispatch();
		}

		private void SceneDidLoad () {
		}

		private bool ShouldFire () {
			GameObject selectedButton = EventSystem.current.currentSelectedGameObject;
			if(selectedButton == null || !string.Equals(selectedButton.tag, "GameButton") )
				return true;
			else
				return false;
		}
	}
}
