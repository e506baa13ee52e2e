/*
 * StrangeIoC signal without arguments; listeners bind to it by type alone.
 */
namespace net.fendenor.mobile.evliya
{
public class GameDidStartSignal : strange.extensions.signal.impl.Signal
{
}
}
