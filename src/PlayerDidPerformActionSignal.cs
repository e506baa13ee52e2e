/*
 * A signal that carries a pair made of an achievement action and an achievement target.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class PlayerDidPerformActionSignal : Signal<Achievement.Action, Achievement.Target>
    {

    }
}
