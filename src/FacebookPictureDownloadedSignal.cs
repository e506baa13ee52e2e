/*
 * StrangeIoC signal type whose single payload is a string value.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class FacebookPictureDownloadedSignal : strange.extensions.signal.impl.Signal<string>
    {
    }
}
