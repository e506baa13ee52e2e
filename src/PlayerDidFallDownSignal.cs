/*
 * StrangeIoC signal type with no arguments; only the dispatch matters.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class PlayerDidFallDownSignal : strange.extensions.signal.impl.Signal
{
}
}
