/*
 * An integer signal. DistanceAchievement adds each dispatched value to its count.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class PlayerDidRunDistanceSignal : Signal<int>
    {
    }
}
