using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Dispatched when a rising hero starts to fall; JUMP and DOUBLE_JUMP move to FALL on it.
    /// </summary>
    public class VerticalVelocityBelowZeroSignal : Signal
    {
    }
}
