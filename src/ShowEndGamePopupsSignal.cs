namespace net.fendenor.mobile.evliya
{
/**
 * Dispatch this signal when end game popups should be shown.
 */
public class ShowEndGamePopupsSignal : strange.extensions.signal.impl.Signal<bool>
{
}
}
