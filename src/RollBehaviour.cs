/*
 * Moves the rolling hero through its transform rather than physics: while rolling, each physics
 * step pushes it right at rollSpeed, and starting a roll also eases it to height 1.44 over 0.2
 * seconds.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class RollBehaviour : View
	{
		public float rollSpeed = 16f;

		public bool isRolling {get; private set;}

		/// <summary>
		/// At rollSpeed 16 and a fixed step of 0.02, that is 0.32 units per step.
		/// </summary>
		void FixedUpdate() {
			if(isRolling) {
				transform.position += new Vector3(rollSpeed, 0f, 0f) * Time.fixedDeltaTime;
			}
		}

		public void StartRolling() {
			isRolling = true;
			AdjustPlayerPosition();
		}
		
		public void StopRolling() {
			isRolling = false;
		}

		void AdjustPlayerPosition()
		{
			StartCoroutine(FlyToPositionY(1.44f, 0.2f));
		}

		/// <summary>
		/// Steps with the fixed timestep and ends by setting the exact target y, since the lerp
		/// stops short of reaching it.
		/// </summary>
		IEnumerator FlyToPositionY(float newY, float duration) {
			float initialY = transform.position.y;

			float timeElapsed = 0;
			while(timeElapsed < duration) {
				float tNormalized = timeElapsed / duration;
				float currentY = Mathf.Lerp(initialY, newY, tNormalized);

				transform.position = new Vector3(transform.position.x, currentY, transform.position.z);
				timeElapsed += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}

			transform.position = new Vector3(transform.position.x, newY, transform.position.z);
		}
	}
}
