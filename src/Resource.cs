/*
 * Displays one resource amount with group separators. When a change is animated, it briefly tints
 * and enlarges the text: green-ish for a rise, red-ish for a fall. Updates for another resource
 * type are ignored. The starting color and scale are saved so an interrupted animation can be
 * reset, and a flag plus the previous amount decide whether a change restarts the highlight or
 * only replaces the number.
 */
using net.fendenor.mobile.evliya;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class Resource : View
    {
        public int amount;
        public Text text;
        public ResourceType type;
        /// <summary>
        /// True from the start of AnimationCoroutine until its last wait ends, which is 1.2 s for
        /// the duration of 1 used here.
        /// </summary>
        private bool _isAnimating;
        private Color _initialTextColor;
        private Vector3 _initialScale;
        /// <summary>
        /// The amount shown before the last SetAmount, used to tell whether a new change reverses
        /// the running one.
        /// </summary>
        private int _previousAmount;
        private int _lowBound = 8888888;
        private long _highBound = 8888888888;



        [Inject]
        public FontManager fontManager { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // "N0" formats with group separators and no decimals, e.g. 1234567 as "1,234,567" in
            // an English culture.
            text.text = amount.ToString("N0");
            _initialTextColor = text.color;
            _initialScale = text.rectTransform.localScale;
        }

        public void UpdateResourceAmount(int newAmount, bool shouldAnimate, ResourceType resourceType)
        {
            if (resourceType == type)
            {
                if (shouldAnimate)
                {
                    // An animated update with an unchanged amount does nothing.
                    if (newAmount > amount)
                    {
                        AnimateToColor(new Color(0, 1, 33f / 255f), Vector3.one * 1.5f, newAmount);
                    }
                    else if (newAmount < amount)
                    {
                        AnimateToColor(new Color(1, 0, 33f / 255f), Vector3.one * 1.5f, newAmount);
                    }
                }
                else
                {
                    SetAmount(newAmount);
                }
                // Change font if needed
                if (newAmount > _lowBound)
                {
                    // Amounts above _lowBound, 8,888,888, switch the text to the big font.
                    if (text.font != fontManager.bigFont)
                        text.font = fontManager.bigFont;
                }
                else if (newAmount > _highBound)
                {
                    if (text.font != fontManager.midFont)
                        text.font = fontManager.midFont;
                }
            }
        }

        void SetAmount(int newAmount)
        {
            _previousAmount = amount;
            amount = newAmount;
            text.text = amount.ToString("N0");
        }

        void AnimateToColor(Color color, Vector3 scale, int newAmount)
        {

            // While an animation runs, a change in the same direction is set at once under the
            // running highlight; only a reversal restarts it.
            if (!_isAnimating)
            {
                StartCoroutine(AnimationCoroutine(text, color, scale, 1));
                SetAmount(newAmount);
            }
            else if ((amount > _previousAmount && newAmount < _previousAmount) || (amount < _previousAmount && newAmount > _previousAmount))
            {
                //a new update which means change happened in the middle of animation. Stop others and call this method to start new animation
                StopAnimations();
                // Reached only when the new amount crosses back over the previous one. Example:
                // previous 100 and shown 150 is a rise, so a new 90 restarts, while a new 120 only
                // replaces the number. StopAnimations clears the flag, so this call goes through
                // the first branch once.
                AnimateToColor(color, scale, newAmount);
            }
            else
            {
                SetAmount(newAmount);
            }
        }

        void StopAnimations()
        {
            // Stops every coroutine on this component, including the nested color, scale and wait
            // ones. It then restores the saved look, so the next animation lerps from the base
            // color and scale.
            this.StopAllCoroutines();
            text.color = _initialTextColor;
            text.rectTransform.localScale = _initialScale;
            _isAnimating = false;
        }

        System.Collections.IEnumerator AnimationCoroutine(Text text, Color color, Vector3 scale, float duration)
        {
            // With duration 1: 0.25 s to reach the highlight, held until 0.7 s, 0.25 s back, and
            // the flag clears at 1.2 s.
            _isAnimating = true;
            StartCoroutine(ColorAnimation(text, color, duration / 4));
            StartCoroutine(ScaleAnimation(text.rectTransform, scale, duration / 4));

            yield return StartCoroutine(WaitFor((duration / 2) + .2f));
            StartCoroutine(ColorAnimation(text, _initialTextColor, duration / 4));
            StartCoroutine(ScaleAnimation(text.rectTransform, _initialScale, duration / 4));

            yield return StartCoroutine(WaitFor(duration / 2));
            _isAnimating = false;
        }

        System.Collections.IEnumerator ColorAnimation(Text text, Color color, float duration)
        {
            Color currentTextColor = text.color;

            float timeElapsed = 0f;
            while (timeElapsed < duration)
            {
                float tNormalized = timeElapsed / duration;
                text.color = Color.Lerp(currentTextColor, color, tNormalized);
                timeElapsed += Time.unscaledDeltaTime;
                yield return null;
            }
            text.color = color;
        }

        System.Collections.IEnumerator ScaleAnimation(RectTransform textRect, Vector3 endScale, float duration)
        {
            Vector3 currentScale = textRect.localScale;
            float timeElapsed = 0f;

            while (timeElapsed < duration)
            {
                float tNormalized = timeElapsed / duration;
                textRect.localScale = Vector3.Lerp(currentScale, endScale, tNormalized);
                timeElapsed += Time.unscaledDeltaTime;
                yield return null;
            }
            textRect.localScale = endScale;

        }

        System.Collections.IEnumerator WaitFor(float duration)
        {
            float timeElapsed = 0f;

            while (timeElapsed < duration)
            {
                timeElapsed += Time.unscaledDeltaTime;
                yield return null;
            }
        }
    }
}
