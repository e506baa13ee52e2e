/*
 * Tracks run distance while active, through two injected distance signals. Each general distance
 * report adds its full value to the count. An achievement-distance report adds its value only if
 * that would bring the count up to the target.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class DistanceAchievement : Achievement
    {
        [Inject] public PlayerDidRunDistanceSignal playerDidRunDistanceSignal { get; set; }
        [Inject] public PlayerDidRunAchievementDistanceSignal playerDidRunAchievementDistanceSignal { get; set; }

        public override void SetActive(bool isActive)
        {
            base.SetActive(isActive);
            if (isActive)
            {
                playerDidRunDistanceSignal.AddListener(OnRunDistance);
                playerDidRunAchievementDistanceSignal.AddListener(OnCompleteAchievementDistance);
            }
            else
            {
                playerDidRunDistanceSignal.RemoveListener(OnRunDistance);
                playerDidRunAchievementDistanceSignal.RemoveListener(OnCompleteAchievementDistance);
            }
        }

        void OnRunDistance(int distance)
        {
            IncreaseCount(distance);
        }

        void OnCompleteAchievementDistance(int distance)
        {
            // Example: with currentCount 400 and a target of 1000, a report of 500 adds nothing,
            // while a report of 600 adds 600.
            if (currentCount + distance >= targetCount)
            {
                IncreaseCount(distance);
            }
        }
    }
}
