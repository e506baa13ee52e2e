/*
 * Parameterless StrangeIoC signal type; dispatch passes no data to listeners.
 */
namespace net.fendenor.mobile.evliya
{
public class FacebookConnectionEstablishedSignal : strange.extensions.signal.impl.Signal
{
}
}
