/*
 * StrangeIoC signal type carrying one InAppPurchaseItemType value per dispatch.
 */
namespace net.fendenor.mobile.evliya
{
    public class InAppPurchaseSucceededSignal : strange.extensions.signal.impl.Signal<InAppPurchaseItemType>{
    }
}
