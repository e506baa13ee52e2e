/*
 * Plays the character's sound effects on its audio source. OnFootDown plays footstep clips from
 * runClips in turn, and OnSlide plays the slide clip. The jump clip plays when the state becomes
 * JUMP or DOUBLE_JUMP, and leaving SLIDE stops the source.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class AudioBehaviour : View
    {
        public AudioClip[] runClips;
        private int _runClipIndex;
        public AudioClip jumpClip;
        public AudioClip slideClip;

        [Inject]
        public StateChangedSignal stateChangedSignal { get; set; }

        [Inject]
        public IStateController stateController { get; set; }

        protected override void Awake()
        {
            base.Awake();
            stateChangedSignal.AddListener(OnStateChange);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            stateChangedSignal.RemoveListener(OnStateChange);
        }

        public void OnFootDown()
        {
            // runClips must not be empty. With three clips the steps play 0, 1, 2, 0, and so on,
            // because the index wraps once it reaches Length.
            audio.PlayOneShot(runClips[_runClipIndex]);
            _runClipIndex++;
            if (_runClipIndex >= runClips.Length)
            {
                _runClipIndex = 0;
            }
        }

        public void OnSlide()
        {
            // Stop cuts off whatever is playing before the slide clip starts, and a later exit
            // from SLIDE stops it again.
            audio.Stop();
            audio.PlayOneShot(slideClip);
        }

        private void OnStateChange(State newState)
        {
            if (stateController.previousState.type == State.StateType.SLIDE)
            {
                audio.Stop();
            }

            switch (newState.type)
            {
                case State.StateType.JUMP:
                case State.StateType.DOUBLE_JUMP:
                    audio.PlayOneShot(jumpClip);
                    break;
            }
        }
    }
}
