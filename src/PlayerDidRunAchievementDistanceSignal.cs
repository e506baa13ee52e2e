/*
 * An integer signal that DistanceAchievement counts only when it completes the target.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class PlayerDidRunAchievementDistanceSignal : Signal<int>
    {
    }
}
