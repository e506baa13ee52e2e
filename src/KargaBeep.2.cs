using UnityEngine;

public class KargaBeep : MonoBehaviour
{
		public AudioClip beepClip;

		 void PlayBeep () {
		    audio.PlayOneShot (beepClip);
		 }
}
