/*
 * Strange signal carrying the BackgroundLayer a camera trigger reports; it declares no members of
 * its own.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class BackgroundLayerDidEnterCameraSignal : Signal<BackgroundLayer>
    {
    }
}
