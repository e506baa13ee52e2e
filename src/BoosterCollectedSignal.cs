/*
 * StrangeIoC signal type whose single payload is a BoosterBehaviour.ActiveBooster.
 */
namespace net.fendenor.mobile.evliya
{
public class BoosterCollectedSignal : strange.extensions.signal.impl.Signal<BoosterBehaviour.ActiveBooster>
{
}
}
