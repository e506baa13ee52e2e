/*
 * Parameterless StrangeIoC signal; subscribers receive only the notification, no data.
 */
namespace net.fendenor.mobile.evliya
{
public class GameDidEndSignal : strange.extensions.signal.impl.Signal
{
}
}
