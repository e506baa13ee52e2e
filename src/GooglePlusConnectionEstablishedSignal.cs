/*
 * StrangeIoC signal type carrying no payload; only the dispatch itself matters.
 */
using UnityEngine;
namespace net.fendenor.mobile.evliya
{
    public class GooglePlusConnectionEstablishedSignal : strange.extensions.signal.impl.Signal
    {

    }
}
