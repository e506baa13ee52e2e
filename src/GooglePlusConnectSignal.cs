/*
 * Parameterless StrangeIoC signal type with an empty body and no data.
 */
namespace net.fendenor.mobile.evliya
{
    public class GooglePlusConnectSignal : strange.extensions.signal.impl.Signal
    {

    }
}
