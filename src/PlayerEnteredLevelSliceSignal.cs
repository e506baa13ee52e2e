/*
 * StrangeIoC signal type carrying one LevelSlice value per dispatch.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
public class PlayerEnteredLevelSliceSignal : strange.extensions.signal.impl.Signal<LevelSlice>
{
}
}
