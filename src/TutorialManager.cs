using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Runs the tutorial steps in order, one with each slice that comes; after the last the player goes
	/// where the tutorial was started from.
	/// </summary>
	public class TutorialManager : View
	{
		public enum InitiatorType { GameStart, Help }
		public enum TutorialType { Jump, DoubleJump, SwipeDown, SwipeRight, KillEnemy, Done }

		[Inject]
		public LoadSceneSignal loadSceneSignal { get; set; }

		public InitiatorType initiator { get; set; }
		public TutorialType nextTutorialType { get; private set; }
		private bool _didFinish;

		public void StartTutorial() {
			if (nextTutorialType == TutorialType.Done) {
				if (!_didFinish) {
					_didFinish = true;
					if (initiator == InitiatorType.GameStart) {
						loadSceneSignal.Dispatch("GameScene", GameSceneDidLoad, gameObject);
					} else {
						loadSceneSignal.Dispatch("MenuScene", null, gameObject);
					}
				}
				return;
			}
			Debug.Log("Tutorial step: " + nextTutorialType);
			nextTutorialType++;
		}

		/// <summary>
		/// The game after the tutorial counts as started from it.
		/// </summary>
		private static void GameSceneDidLoad() {
			((EvliyaContext)Context.firstContext).injectionBinder.GetInstance<GameProgressData>().initiator = GameInitiatorType.IntroScreen;
		}
	}
}
