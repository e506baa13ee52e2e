/*
 * StrangeIoC signal type with no payload, identified only by its type.
 */
namespace net.fendenor.mobile.evliya
{
public class GameDidPauseSignal : strange.extensions.signal.impl.Signal
{
}
}
