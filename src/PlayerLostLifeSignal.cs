using UnityEngine;

namespace net.fendenor.mobile.evliya
{
/**
 * Dispatch this signal when player lost life.
 */
public class PlayerLostLifeSignal : strange.extensions.signal.impl.Signal<int, Vector2>
{
}
}
