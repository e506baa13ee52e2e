/*
 * StrangeIoC signal type carrying a BoosterBehaviour.ActiveBooster value to listeners.
 */
namespace net.fendenor.mobile.evliya
{
public class BoosterActivatedSignal : strange.extensions.signal.impl.Signal<BoosterBehaviour.ActiveBooster>
{
}
}
