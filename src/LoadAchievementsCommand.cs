using strange.extensions.command.api;
using strange.extensions.command.impl;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Each step relies on the previous one. The save must follow both reload checks so that any
    /// regenerated set is stored.
    /// </summary>
    public class LoadAchievementsCommand : Command
    {
        [Inject] public AchievementManager achievementManager {get;set;}
        [Inject] public LocalNotificationManager localNotificationManager { get; set; }

        public override void Execute ()
        {
            // First of all, find all the available achievements
            achievementManager.LoadAllAchievements();

            // Load which achievements are active
            achievementManager.LoadActiveAchievements();

            // If there are no active timed achievements, OR they are over, generate new ones
            if(achievementManager.activeTimedAchievements.Count == 0 || achievementManager.IsTimedAchievementDurationOver())
            {
                // Timed and untimed sets are checked independently, so one can be regenerated
                // while the other is kept.
                achievementManager.ReloadNewTimedAchievements();
            }

            // If there are no active untimed achievements, OR they are all over, generate new ones
            if(achievementManager.activeUntimedAchievements.Count == 0 || achievementManager.AreUntimedAchievementsCompleted())
            {
                achievementManager.ReloadNewUntimedAchievements();
            }

            // Save whatever changes have been made
            achievementManager.SaveActiveAchievements();

            // The local notifications depend on the achievements.
            localNotificationManager.SetupLocalNotifications();

        }

    }
}
