/*
 * StrangeIoC signal type passing one Level value to its listeners.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
public class LevelChangedSignal : strange.extensions.signal.impl.Signal<Level>
{
}
}
