/*
 * StrangeIoC signal type with no payload, dispatched without arguments.
 */
namespace net.fendenor.mobile.evliya
{
public class SpawnFiravuniceSignal : strange.extensions.signal.impl.Signal
{
}
}
