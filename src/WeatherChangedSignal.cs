/*
 * Parameterless StrangeIoC signal type; dispatch passes nothing to subscribers.
 */
namespace net.fendenor.mobile.evliya
{
public class WeatherChangedSignal : strange.extensions.signal.impl.Signal
{
}
}
