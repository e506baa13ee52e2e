/*
 * StrangeIoC signal type carrying one float argument to its listeners.
 */
namespace net.fendenor.mobile.evliya
{
public class SpawnKargaSignal : strange.extensions.signal.impl.Signal<float>
{
}
}
