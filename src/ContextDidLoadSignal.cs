namespace net.fendenor.mobile.evliya
{
/**
 * Dispatch this signal when context load operations are done.
 */
public class ContextDidLoadSignal : strange.extensions.signal.impl.Signal<GameType>
{
	
}
}
