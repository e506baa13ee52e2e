/*
 * A parameterless signal. The state controller turns it into a SlideEnd event, which returns a
 * slide to running.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class SlideEndSignal : Signal
    {
    }
}
