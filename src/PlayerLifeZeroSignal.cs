/*
 * A parameterless signal. The state controller turns it into a PlayerLifeZero event.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class PlayerLifeZeroSignal : Signal
    {
    }
}
