/*
 * StrangeIoC signal with no arguments; listeners receive nothing beyond the dispatch.
 */
namespace net.fendenor.mobile.evliya
{
public class ChangeLevelSignal : strange.extensions.signal.impl.Signal
{
}
}
