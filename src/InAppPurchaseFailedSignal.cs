/*
 * Parameterless StrangeIoC signal type; subscribers get no accompanying data.
 */
namespace net.fendenor.mobile.evliya
{
    public class InAppPurchaseFailedSignal : strange.extensions.signal.impl.Signal{
    }
}
