/*
 * Signal type dispatching one BoosterBehaviour.ActiveBooster argument to its listeners.
 */
namespace net.fendenor.mobile.evliya
{
public class BoosterUseButtonPressedSignal : strange.extensions.signal.impl.Signal<BoosterBehaviour.ActiveBooster>
{
}
}
