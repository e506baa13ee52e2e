/*
 * StrangeIoC signal type with no payload and an empty body.
 */
namespace net.fendenor.mobile.evliya
{
public class LevelPositionIsResetSignal : strange.extensions.signal.impl.Signal
{
}
}
