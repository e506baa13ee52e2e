/*
 * StrangeIoC signal type carrying a string, an AsyncSceneLoader.LoadSceneHandler and a GameObject.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class LoadSceneSignal : strange.extensions.signal.impl.Signal<string, AsyncSceneLoader.LoadSceneHandler, GameObject>
{
}
}
