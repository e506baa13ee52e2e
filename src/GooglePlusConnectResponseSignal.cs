/*
 * StrangeIoC signal type passing one bool argument to listeners.
 */
namespace net.fendenor.mobile.evliya
{
    public class GooglePlusConnectResponseSignal : strange.extensions.signal.impl.Signal<bool>
    {
    }
}
