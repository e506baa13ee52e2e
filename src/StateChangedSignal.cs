/*
 * Carries the newly entered State. Both ShootBehaviour and WorldInteractor listen to it.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class StateChangedSignal : Signal<State>
    {
    }
}
