namespace net.fendenor.mobile.evliya
{
/**
 * Dispatch this signal when a booster is expired.
 */
public class BoosterExpiredSignal : strange.extensions.signal.impl.Signal<BoosterBehaviour.ActiveBooster>
{
}
}
