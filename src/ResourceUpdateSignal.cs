/*
 * Parameterless StrangeIoC signal type; listeners receive no data at all.
 */
namespace net.fendenor.mobile.evliya
{
public class ResourceUpdateSignal : strange.extensions.signal.impl.Signal
{
}
}
