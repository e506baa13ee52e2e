/*
 * Shows the current score from game progress and, when asked, the new-record badge. It then stores
 * a callback that the restart button calls with true and the menu button with false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// The end of run summary: the score, a new record badge, and the restart and menu choices.
	/// </summary>
	public class GameEndPopup : View
	{
		[Inject]
		public GameProgressData gameProgressData { get; set; }

		public Text scoreText;
		public GameObject newRecordBadge;

		private Action<bool> _onClosed;

		public void Show(Action onClosed) {
			// This overload always hides the badge and discards the restart-or-menu choice.
			Show(false, (bool shouldRestartGame) => onClosed());
		}

		public void Show(bool isNewHighScore, Action<bool> onClosed) {
			_onClosed = onClosed;
			if (scoreText != null) {
				scoreText.text = gameProgressData.currentScore.ToString();
			}
			if (newRecordBadge != null) {
				newRecordBadge.SetActive(isNewHighScore);
			}
			gameObject.SetActive(true);
		}

		public void RestartButtonPressed() {
			Close(true);
		}

		public void MenuButtonPressed() {
			Close(false);
		}

		/// <summary>
		/// Close only calls the callback. It neither hides the popup nor clears the callback, so
		/// each press calls it again.
		/// </summary>
		private void Close(bool shouldRestartGame) {
			if (_onClosed != null) {
				_onClosed(shouldRestartGame);
			}
		}
	}
}
