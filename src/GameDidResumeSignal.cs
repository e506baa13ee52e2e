/*
 * Parameterless StrangeIoC signal type; its body is empty and it carries nothing.
 */
namespace net.fendenor.mobile.evliya
{
public class GameDidResumeSignal : strange.extensions.signal.impl.Signal
{
}
}
