/*
 * A signal that carries one Achievement, declared as its own type so it can be injected.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class AchievementCompletedSignal : Signal<Achievement>
    {
    }
}
