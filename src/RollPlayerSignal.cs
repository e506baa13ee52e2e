namespace net.fendenor.mobile.evliya
{
/**
 * Dispatch this signal to start a roll
 */
public class RollPlayerSignal : strange.extensions.signal.impl.Signal
{
}
}
