/*
 * A signal carrying a grounded flag. The state controller turns true into OnGround and false into
 * NotOnGround.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class GroundedChangedSignal : Signal<bool>
    {
    }
}
