/*
 * StrangeIoC signal type passing a single bool to its listeners.
 */
namespace net.fendenor.mobile.evliya
{
public class PlayerIsInsideBonusSignal : strange.extensions.signal.impl.Signal<bool>
{
}
}
