/*
 * A signal carrying one integer, declared as its own type for injection.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class PlayerDidScoreSignal : Signal<int>
    {

    }
}
