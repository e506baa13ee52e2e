/*
 * StrangeIoC signal type carrying a bool and a string argument.
 */
namespace net.fendenor.mobile.evliya{
    public class FacebookConnectResponseSignal : strange.extensions.signal.impl.Signal<bool, string>          
    {
    }
}
