/*
 * Parameterless StrangeIoC signal type with an empty body and no payload.
 */
namespace net.fendenor.mobile.evliya
{
public class EscapedCrowSignal : strange.extensions.signal.impl.Signal
{

}
}
