using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Runs the tutorial steps in order; the game starts with the first one, and after the last the
	/// player goes where the tutorial was started from.
	/// </summary>
	public class TutorialManager : View
	{
		public enum InitiatorType { GameStart, Help }
		public enum TutorialType { Jump, DoubleJump, SwipeDown, SwipeRight, KillEnemy, Done }

		[Inject]
		public GameDidStartSignal gameDidStartSignal { get; set; }
		[Inject]
		public LoadSceneSignal loadSceneSignal { get; set; }

		public InitiatorType initiator { get; set; }
		public TutorialType nextTutorialType { get; private set; }
		private bool _didStart;

		public void StartTutorial() {
			if (!_didStart) {
				_didStart = true;
				gameDidStartSignal.Dispatch();
			}
			if (nextTutorialType == TutorialType.Done) {
				loadSceneSignal.Dispatch(initiator == InitiatorType.GameStart ? "GameScene" : "MenuScene", null, gameObject);
				return;
			}
			nextTutorialType++;
		}
	}
}
