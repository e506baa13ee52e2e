/*
 * Wraps a UI slider. It can set progress at once, animate it to a target, or count down from full
 * to empty and then call back; animations use unscaled frame time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace net.fendenor.mobile.evliya
{
    public class ProgressBar : MonoBehaviour
    {
        public Slider slider;
        public float progress;

        public void SetProgress(float newProgress)
        {
            progress = newProgress;
            slider.value = progress;
        }

        public void SetProgressWithAnimation(float newTargetProgress, float animationDuration)
        {
            StartCoroutine(AnimateProgress(animationDuration, newTargetProgress));
        }

        IEnumerator AnimateProgress(float animationDuration, float targetProgress)
        {
            float currentDuration = 0;
            float tempProgress = progress;
            while (currentDuration < animationDuration)
            {
                // Each frame closes the fraction deltaTime / remaining time of the gap left, which
                // is linear. From 0.2 to 0.8 over 1 s at 0.25 s frames: ratio 4 and step 0.15 give
                // 0.35, then ratio 3 and step 0.15 give 0.5.
                float ratio = (animationDuration - currentDuration) / Time.unscaledDeltaTime;
                float increaseAmount = (targetProgress - tempProgress) / ratio;

                currentDuration += Time.unscaledDeltaTime;
                tempProgress += increaseAmount;
                SetProgress(tempProgress);

                yield return null;
            }

            SetProgress(targetProgress);
            targetProgress = 0;
        }

        public void StartCountdown(float duration, System.Action callback)
        {
            SetProgress(1);
            StartCoroutine(AnimateCountdown(duration, callback));
        }

        IEnumerator AnimateCountdown(float animationDuration, System.Action callback)
        {
            float currentDuration = 0;
            while (currentDuration < animationDuration)
            {
                // The ratio is taken before the time step, so the first frame shows 1. The bar is
                // set to 0 before the callback runs.
                float ratio = currentDuration / animationDuration;

                ratio = 1 - ratio;
                currentDuration += Time.unscaledDeltaTime;
                SetProgress(ratio);

                yield return null;
            }

            SetProgress(0);
            callback();
        }
    }
}
