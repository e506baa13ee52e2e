/*
 * Parameterless StrangeIoC signal type; it carries no data to its listeners.
 */
namespace net.fendenor.mobile.evliya
{
public class AppDidStartSignal : strange.extensions.signal.impl.Signal
{
}
}
