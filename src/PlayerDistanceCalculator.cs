using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Measures how far the hero has run, from an initial distance, and reports the new metres.
	/// </summary>
	public class PlayerDistanceCalculator : View
	{
		[Inject]
		public GameProgressData gameProgressData { get; set; }
		[Inject]
		public PlayerDidRunDistanceSignal playerDidRunDistanceSignal { get; set; }
		[Inject]
		public PlayerDidRunAchievementDistanceSignal playerDidRunAchievementDistanceSignal { get; set; }

		private int _initialDistance;
		/// <summary>
		/// A restored run's metres: they were reported in that run, so they are not reported again.
		/// </summary>
		public int initialDistance {
			get { return _initialDistance; }
			set { _initialDistance = value; _reportedDistance = value; }
		}
		public float totalDistance { get { return initialDistance + _runDistance; } }

		private float _startX;
		private float _runDistance;
		private int _reportedDistance;

		void Update() {
			Hero hero = gameProgressData.hero;
			if (hero == null || !gameProgressData.didGameStart || gameProgressData.didGameEnd) {
				return;
			}
			if (_startX == 0) {
				_startX = hero.transform.position.x;
			}
			_runDistance = Mathf.Abs(hero.transform.position.x - _startX);
			int distance = (int)totalDistance;
			if (distance > _reportedDistance) {
				// Each new metre is counted once; the achievement signal follows with the same amount.
				int newMetres = distance - _reportedDistance;
				_reportedDistance = distance;
				playerDidRunDistanceSignal.Dispatch(newMetres);
				playerDidRunAchievementDistanceSignal.Dispatch(newMetres);
			}
		}
	}
}
