/*
 * Plays a click sound whenever the Button on the same object is clicked, through the injected
 * UISoundManager's audio source. Start finds the Button and subscribes PlaySound, and OnDestroy
 * unsubscribes it, so the listener lasts only as long as this view.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class ButtonSound : View
    {
        public AudioClip customSound;

        [Inject]
        public UISoundManager uiSoundManager { get; set; }

        private Button _button;

        // Use this for initialization
        protected override void Start()
        {
            base.Start();

            _button = GetComponent<Button>();

            // Without a Button component nothing is subscribed and the view stays silent.
            if (_button != null)
            {
                _button.onClick.AddListener(PlaySound);
            }
        }

        void PlaySound()
        {
            // An assigned customSound overrides the manager's shared clickClip.
            uiSoundManager.audio.PlayOneShot(customSound == null? uiSoundManager.clickClip: customSound);
        }

        protected override void OnDestroy()
        {
            if (_button != null)
            {
                _button.onClick.RemoveListener(PlaySound);
            }

            base.OnDestroy();
        }
    }
}
