/*
 * A parameterless signal for a screen tap. The state controller turns it into a Tap event, and
 * ShootBehaviour starts axe throws from it.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class TapSignal : Signal
    {
    }
}
