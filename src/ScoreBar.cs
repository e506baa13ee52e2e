/*
 * Shows the running score and a pause button. Pressing the button dispatches the pause signal,
 * which this view also listens to. The listener disables the button until the resume signal turns
 * it back on.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class ScoreBar : View
    {
        public Text scoreText;
        public Button pauseButton;
        public int score;
        private long lowBound = 88888888888, highBound = 888888888888888;

        [Inject]
        public GameDidPauseSignal gameDidPauseSignal { get; set; }
        [Inject]
        public GameDidResumeSignal gameDidResumeSignal { get; set; }
        [Inject]
        public FontManager fontManager { get; set; }

        protected override void Start()
        {
            base.Start();
            gameDidPauseSignal.AddListener(OnGamePause);
            gameDidResumeSignal.AddListener(OnGameResume);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            gameDidPauseSignal.RemoveListener(OnGamePause);
            gameDidResumeSignal.RemoveListener(OnGameResume);
        }

        /// <summary>
        /// The button is switched off through this same signal's listener, so it cannot dispatch a
        /// second pause before a resume.
        /// </summary>
        public void PauseButtonPressed()
        {
            gameDidPauseSignal.Dispatch();
        }

        /// <summary>
        /// Stores the value and shows it with group separators and no decimals, e.g. 12345 as
        /// "12,345" in an English culture.
        /// </summary>
        public void UpdateScore(int newScore)
        {
            score = newScore;
            scoreText.text = score.ToString("N0");

            // Change font if needed
            if (newScore > lowBound)
            {
                if (scoreText.font != fontManager.bigFont)
                    scoreText.font = fontManager.bigFont;
            }
            else if (newScore > highBound)
            {
                if (scoreText.font != fontManager.midFont)
                    scoreText.font = fontManager.midFont;
            }
        }

        void OnGamePause()
        {
            pauseButton.interactable = false;
        }


        void OnGameResume()
        {
            pauseButton.interactable = true;
        }

    }
}
