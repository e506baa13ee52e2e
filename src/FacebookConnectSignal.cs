/*
 * StrangeIoC signal type carrying a single bool argument to its listeners.
 */
namespace net.fendenor.mobile.evliya
{
    public class FacebookConnectSignal : strange.extensions.signal.impl.Signal<bool>          
    {

    }
}
