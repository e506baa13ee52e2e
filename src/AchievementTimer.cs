using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Rotates the timed missions when their time is over, while no game is in progress.
	/// </summary>
	public class AchievementTimer : MonoBehaviour
	{
		public AchievementManager achievementManager;
		public bool isGameInProgress;

		void Awake() {
			DontDestroyOnLoad(gameObject);
		}

		void Update() {
			if (!isGameInProgress && achievementManager.IsTimedAchievementDurationOver()) {
				achievementManager.ReloadNewTimedAchievements();
				achievementManager.SaveActiveAchievements();
			}
		}
	}
}
