/*
 * StrangeIoC signal type passing one int argument on each dispatch.
 */
namespace net.fendenor.mobile.evliya
{
public class PotionUsedSignal : strange.extensions.signal.impl.Signal<int>
{
}
}
