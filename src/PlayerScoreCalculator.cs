/*
 * Converts distance reports into score: from Start until OnDestroy it listens to
 * PlayerDidRunDistanceSignal, adds the points for each batch of new metres to currentScore, and
 * forwards the same points on both score signals.
 */
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// One point per metre run, doubled while the hero has the double score booster.
	/// </summary>
	public class PlayerScoreCalculator : View
	{
		[Inject]
		public GameProgressData gameProgressData { get; set; }
		[Inject]
		public PlayerDidRunDistanceSignal playerDidRunDistanceSignal { get; set; }
		[Inject]
		public PlayerDidScoreSignal playerDidScoreSignal { get; set; }
		[Inject]
		public PlayerDidScoreAchievementSignal playerDidScoreAchievementSignal { get; set; }

		public int currentScore { get; set; }

		protected override void Start() {
			base.Start();
			playerDidRunDistanceSignal.AddListener(OnDistance);
		}

		protected override void OnDestroy() {
			playerDidRunDistanceSignal.RemoveListener(OnDistance);
			base.OnDestroy();
		}

		void OnDistance(int newMetres) {
			int points = newMetres;
			// The booster is checked when each report arrives, so 3 new metres with it active add
			// and dispatch 6, while a null hero gives the plain 3.
			if (gameProgressData.hero != null && gameProgressData.hero.HasDoubleScoreBooster()) {
				points *= 2;
			}
			currentScore += points;
			playerDidScoreSignal.Dispatch(points);
			playerDidScoreAchievementSignal.Dispatch(points);
		}
	}
}
