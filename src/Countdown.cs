/*
 * Runs a countdown coroutine that shows each number from seconds down to 1 and waits one real
 * second on each. It then hides itself and dispatches the resume signal.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Counts 3, 2, 1 in real time after a resume, then resumes the game.
	/// </summary>
	public class Countdown : View
	{
		[Inject]
		public GameDidResumeSignal gameDidResumeSignal { get; set; }

		public Text countText;
		public int seconds = 3;

		public void ShowCountdownView() {
			gameObject.SetActive(true);
			StartCoroutine(Count());
		}

		IEnumerator Count() {
			for (int i = seconds; i > 0; i--) {
				if (countText != null) {
					countText.text = i.ToString();
				}
				// Unscaled time still advances when Time.timeScale is zero, so the count keeps
				// going while the game is stopped.
				float elapsed = 0;
				while (elapsed < 1f) {
					elapsed += Time.unscaledDeltaTime;
					yield return null;
				}
			}
			// The view hides before the resume signal goes out, so the resume commands run with
			// the countdown already gone.
			gameObject.SetActive(false);
			gameDidResumeSignal.Dispatch();
		}
	}
}
