/*
 * Plays the beep clip once, only when UI sound may play.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class KargaBeep : MonoBehaviour
    {
        public AudioClip beepClip;

        void PlayBeep()
        {
            if(UISoundManager.canPlayAudio)
                audio.PlayOneShot(beepClip);
        }
    }
}
