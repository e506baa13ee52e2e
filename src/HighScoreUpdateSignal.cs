/*
 * Parameterless StrangeIoC signal; dispatching notifies listeners without any argument.
 */
namespace net.fendenor.mobile.evliya
{
public class HighScoreUpdateSignal : strange.extensions.signal.impl.Signal
{
}
}
