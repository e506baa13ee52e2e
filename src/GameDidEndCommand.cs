/*
 * Marks the run as finished on the tagged achievement timer, if one exists in the scene.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;

	public class GameDidEndCommand : strange.extensions.command.impl.Command {
		
		public override void Execute () {
			GameObject achievementTimerObject = GameObject.FindGameObjectWithTag ("AchievementTimer");
			// The tagged object or its AchievementTimer component may be missing; in either case
			// nothing happens.
			if (achievementTimerObject) {
				AchievementTimer achievementTimer = achievementTimerObject.GetComponent<AchievementTimer>();
				if (achievementTimer) {
					achievementTimer.isGameInProgress = false;
				}
			}
		}
	}
}
