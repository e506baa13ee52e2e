/*
 * StrangeIoC signal type carrying one Configuration value to its listeners.
 */
namespace net.fendenor.mobile.evliya
{
public class ConfigurationChangedSignal : strange.extensions.signal.impl.Signal<Configuration>
{
}
}
