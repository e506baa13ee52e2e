/*
 * Reports half of its sprite's width, and runs a callback after a delay measured in frame time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class KargaFlightPath : MonoBehaviour {
	
	public float width {
		get {
			// Example: a sprite whose bounds are 4 units wide returns 2.
			return GetComponent<SpriteRenderer> ().sprite.bounds.size.x/2;
		}
	}

	public void WaitFor(float seconds, System.Action callback) {
		StartCoroutine (Countdown (seconds, callback));
	}

	IEnumerator Countdown(float seconds, System.Action callback) {
		float timeElapsed = 0;
		// Frame deltas are added up, so the wait follows Time.timeScale and ends on the first
		// frame past the limit. A null callback is skipped.
		while (timeElapsed < seconds) {
			timeElapsed += Time.deltaTime;
			yield return null;
		}

		if (callback != null)
			callback ();
	}
}
