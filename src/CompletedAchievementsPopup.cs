using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Lists the missions completed in this run, each with its reward gift.
	/// </summary>
	public class CompletedAchievementsPopup : View
	{
		[Inject]
		public GameProgressData gameProgressData { get; set; }

		public List<Objective> objectives = new List<Objective>();
		public List<Objective> activeObjectives { get; private set; }

		private Action _onClosed;

		public void Show(Action onClosed) {
			_onClosed = onClosed;
			activeObjectives = new List<Objective>();
			List<Achievement> completed = gameProgressData.completedAchievements;
			for (int i = 0; i < objectives.Count; i++) {
				bool isActive = i < completed.Count;
				objectives[i].SetObjectActivity(isActive);
				if (isActive) {
					objectives[i].SetObjectiveForCompletedAchiement(completed[i].lifeWaterReward, completed[i].goldReward);
					activeObjectives.Add(objectives[i]);
				}
			}
			gameObject.SetActive(true);
		}

		/// <summary>
		/// The gifts start their flight while the popup is still shown, then it hides.
		/// </summary>
		public void CloseButtonPressed() {
			if (_onClosed != null) {
				_onClosed();
			}
			gameObject.SetActive(false);
		}
	}
}
