/*
 * Carries the swipe direction. The state controller maps the four directions to SwipeUp,
 * SwipeDown, SwipeRight and SwipeLeft events.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class SwipeSignal : Signal<SwipeDirection>
    {
    }
}
