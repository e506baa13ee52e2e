/*
 * StrangeIoC signal type with no payload and an empty class body.
 */
namespace net.fendenor.mobile.evliya
{
public class RespawnPlayerSignal : strange.extensions.signal.impl.Signal
{
}
}
