/*
 * Signal that Collector dispatches with each collectible it has just collected.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
	public class CollectibleCollectedSignal : Signal<Collectible>
	{
	}
}
