using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Dispatched when the flying booster ends; FlyState drops to FALL on it.
    /// </summary>
    public class WingoBoosterOverSignal : Signal
    {
    }
}
