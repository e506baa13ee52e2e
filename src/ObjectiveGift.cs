/*
 * Plays the flight of a reward icon. The gift is moved under a canvas, pauses, slides to a target
 * position, then destroys itself and reports its type and amount to the caller's callback. Timing
 * uses unscaled time, so the animation still runs when Time.timeScale is 0.
 */
using strange.extensions.mediation.impl;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveGift : MonoBehaviour
{
    public Image icon;
    public Text amountText;
    public Type type;
    public int amount;
    public GameObject iconGameObject;
    public GameObject textGameObject;
    public delegate void GiftGainAnimationCallback(Type giftType, int amount);

    public enum Type
    {
        GOLD, POTION
    }

    /// <summary>
    /// The total duration is 0.65 s: a 0.2 s wait, then a move over half of it, 0.325 s.
    /// </summary>
    public void Animate(Vector3 finalPos, GiftGainAnimationCallback callback)
    {
        StartCoroutine(GiftGainAnimation(finalPos, .65f, callback));
    }

    /// <summary>
    /// FindObjectOfType returns the first active Canvas it finds. Assigning parent keeps the world
    /// position, so the flight starts where the gift was shown.
    /// </summary>
    IEnumerator GiftGainAnimation(Vector3 finalPos, float duration, GiftGainAnimationCallback callback)
    {
        // Get reference to the only active canvas, which is evliya main canvas, put game gift to that canvas.
        transform.parent = FindObjectOfType<Canvas>().transform;

        yield return StartCoroutine(WaitFor(.2f));
        yield return StartCoroutine(PositionAnimation(GetComponent<RectTransform>(), finalPos, duration - (duration / 2f)));

        // Destroy takes effect at the end of the frame, so the callback still runs and gets this
        // gift's type and amount.
        Destroy(gameObject);
        callback(type, amount);
    }

    IEnumerator ScaleAnimation(RectTransform textRect, Vector3 endScale, float duration)
    {
        Vector3 initialScale = textRect.localScale;
        float timeElapsed = 0f;

        while (timeElapsed < duration)
        {
            float tNormalized = timeElapsed / duration;
            textRect.localScale = Vector3.Lerp(initialScale, endScale, tNormalized);
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }
        textRect.localScale = endScale;

    }

    /// <summary>
    /// Lerps the world position by the elapsed fraction, then snaps exactly to the target.
    /// </summary>
    IEnumerator PositionAnimation(RectTransform textRect, Vector3 finalPos, float duration)
    {
        Vector3 initialPosition = (textRect.position);
        float timeElapsed = 0f;

        while (timeElapsed < duration)
        {
            float tNormalized = timeElapsed / duration;
            textRect.position = Vector3.Lerp(initialPosition, finalPos, tNormalized);
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }

        textRect.position = finalPos;
    }

    IEnumerator WaitFor(float duration)
    {
        float timeElapsed = 0f;

        while (timeElapsed < duration)
        {
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }
    }
}
