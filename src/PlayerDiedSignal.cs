/*
 * A signal type with no payload that can be bound and dispatched on its own.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
	public class PlayerDiedSignal : Signal
	{
	}
}
