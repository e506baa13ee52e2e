/*
 * A parameterless signal. The state controller turns it into a Respawn event.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class PlayerDidRespawnSignal : Signal
    {
    }
}
