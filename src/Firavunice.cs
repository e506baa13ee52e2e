/*
 * Plays a one-off effect. Animate shows the renderer, starts the particles, the animation, and the
 * sound, and stores a callback. SpawnKargaFlock invokes that callback, and OnAnimationEnd hides
 * everything and drops it. WaitFor separately runs its own callback after a delay in seconds.
 */
using UnityEngine;
using System;
using System.Collections;

namespace net.fendenor.mobile.evliya
{
    public class Firavunice : MonoBehaviour
    {
        System.Action _callback;
        private Action _waitCallback;

        ParticleSystem _particleSystem;

        void Awake()
        {
            _particleSystem = GetComponentInChildren<ParticleSystem>();
        }

        public void WaitFor(float duration, Action callback)
        {
            // Only one wait callback is stored at a time, and the coroutine reads it when the
            // delay ends.
            _waitCallback = callback;
            StartCoroutine(Wait(duration));
        }

        public void Animate(System.Action callback)
        {
            renderer.enabled = true;
            _callback = callback;
            _particleSystem.Play();
            animation.Play();
            // Sound plays only when UI sound is allowed, but the visuals run either way.
            if (UISoundManager.canPlayAudio)
                audio.Play();
        }

        void SpawnKargaFlock()
        {
            // Does nothing when no Animate callback is pending, for example after OnAnimationEnd
            // has run.
            if (_callback != null)
                _callback();
        }

        void OnAnimationEnd()
        {
            renderer.enabled = false;
            _particleSystem.Stop();
            _particleSystem.Clear();
            _callback = null;
        }

        private IEnumerator Wait(float duration)
        {
            yield return new WaitForSeconds(duration);
            _waitCallback();
            _waitCallback = null;
        }
    }



}
