/*
 * Toggles one on/off setting, chosen by settingType. At Start it reads the setting's current value
 * from uiSoundManager or localNotificationManager into isActive and shows the matching icon. Each
 * press swaps the icon, flips isActive and writes the new value back to the same manager. On iPad
 * the vibration button is disabled and shown as off.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class SettingsButton : View
    {
        /// <summary>
        /// Optional; both sprite updates are skipped when it is unset.
        /// </summary>
        public Image icon;

        public Sprite activeSprite;

        public Sprite inactiveSprite;

        public string dataServiceKey;

        public Setting settingType;

        [Inject]
        public IDataService dataService { get; set; }
        
        [Inject]
        public UISoundManager uiSoundManager { get; set; }

        [Inject]
        public LocalNotificationManager localNotificationManager { get; set; }

        /// <summary>
        /// Starts true and stays true at Start for setting types the switch does not list.
        /// </summary>
        private bool isActive = true;

        protected override void Start()
        {
            base.Start();
            switch (settingType)
            {
                case Setting.AUDIO_ACTIVE:
                   isActive = uiSoundManager.playAudio;
                    break;
                case Setting.MUSIC_ACTIVE:
                    isActive = uiSoundManager.playMusic;
                    break;
                case Setting.VIBRATION_ACTIVE:
                    // On iPad the manager's vibrate value is never read: the button is disabled
                    // and shown as off.
                    if (MenuUtil.IsDeviceIPad())
                    {
                        Button vibrationButton = gameObject.GetComponentInChildren<Button>();
                        MenuUtil.DisableButton(vibrationButton);
                        isActive = false;
                    }
                    else
                    {
                        isActive = uiSoundManager.vibrate;
                    }
                    break;
                case Setting.NOTIFICATION_ACTIVE:
                    isActive = localNotificationManager.notificationsActive;
                    break;
                default:
                    break;
            }
            // Runs after isActive is set, so the icon matches the loaded value.
            PrepareInitialButtonCase();
        }

        private void PrepareInitialButtonCase()
        {
            if (icon)
            {
                if (isActive)
                {
                    icon.sprite = activeSprite;
                }
                else
                {
                    icon.sprite = inactiveSprite;
                }
            }
        }

        public void ButtonPressed()
        {
            if(icon)
            {
                // The sprite is chosen from the old value before the flip, so a button that was
                // active now shows inactiveSprite.
                if (isActive)
                {
                    icon.sprite = inactiveSprite;
                }
                else
                {
                    icon.sprite = activeSprite;
                }
            }

            // The flip happens even when icon is unset, so state and manager stay in step.
            isActive = !isActive;
            switch (settingType)
            {
                case Setting.AUDIO_ACTIVE:
                    uiSoundManager.playAudio = isActive;
                    break;
                case Setting.MUSIC_ACTIVE:
                    uiSoundManager.playMusic = isActive;
                    break;
                case Setting.VIBRATION_ACTIVE:
                    uiSoundManager.vibrate = isActive;
                    break;
                case Setting.NOTIFICATION_ACTIVE:
                    localNotificationManager.notificationsActive = isActive;
                    break;
                // For unlisted types only the icon and isActive change, and nothing is stored.
                default:
                    break;
            }
        }
    }
}
