/*
 * StrangeIoC signal type with no arguments and an empty class body.
 */
namespace net.fendenor.mobile.evliya
{
    public class IAPItemsLoadedSignal : strange.extensions.signal.impl.Signal
    {
    }
}
