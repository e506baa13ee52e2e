/*
 * Strange signal carrying the LevelSlice a camera trigger reports; it declares no members of its
 * own.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class LevelSliceDidEnterCameraSignal : Signal<LevelSlice>
    {
    }
}
