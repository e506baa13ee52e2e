/*
 * StrangeIoC signal type passing one bool argument on each dispatch.
 */
namespace net.fendenor.mobile.evliya
{
public class GameDidLoadSignal : strange.extensions.signal.impl.Signal<bool>
{
}
}
