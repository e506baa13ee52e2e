/*
 * Settings screen that stores which side of the screen the arrow control buttons sit on, passes
 * the setting toggles to their own handlers, and opens the tutorial, a feedback form and social
 * pages. Awake reads the side preference from the data service and writes a default when it is
 * absent; each toggle saves it again. The two control images always show opposite sprites. Help
 * loads the tutorial scene and, once that scene is up, marks it as opened from help.
 */
namespace net.fendenor.mobile.evliya
{
    using UnityEngine;
    using UnityEngine.UI;
    using ClipperLib;
    using strange.extensions.mediation.impl;
    using strange.extensions.context.impl;
    using strange.extensions.signal.impl;
    using strange.extensions.implicitBind;
    using strange.extensions.injector.api;

    public class SettingsPanel : View
    {
        public Image leftImage, rightImage;
        public Sprite arrowButtonsSprite, actionButtonsSprite;

        private bool _arrowButtonsOnLeft = true;


        [Inject]
        public IDataService dataService { get; set; }

        [Inject]
        public LoadSceneSignal loadSceneSignal { get; set; }

        [Inject]
        public PlayerModel playerModel { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // A null value means the key was never stored, as on first launch; writing and saving
            // the default makes later reads take the else branch.
            if (dataService.GetValue("game_control_arrows_on_left") == null)
            {
                _arrowButtonsOnLeft = true;
                dataService.SetValue("game_control_arrows_on_left", _arrowButtonsOnLeft);
                dataService.SaveAsync();
            }
            else
            {
                // The stored value is unboxed straight to bool.
                _arrowButtonsOnLeft = (bool)dataService.GetValue("game_control_arrows_on_left");
            }

            SetGameControlImages(_arrowButtonsOnLeft);
        }

        private void SetGameControlImages(bool arrowsOnLeft)
        {
          if (leftImage == null || rightImage == null)
            return;

          // True puts the arrow sprite on the left and the action sprite on the right; false swaps
          // them.
          leftImage.sprite = arrowsOnLeft ? arrowButtonsSprite : actionButtonsSprite;
          rightImage.sprite = arrowsOnLeft ? actionButtonsSprite : arrowButtonsSprite;
            // Each image is resized to its new sprite's pixel size, since the two sprites can
            // differ in size.
            leftImage.SetNativeSize();
            rightImage.SetNativeSize();
        }

        public void ToggleControlButtonsPressed()
        {
            // The value is flipped, the images are redrawn, and then the value is saved, so the
            // screen and the stored value stay in step.
            _arrowButtonsOnLeft = !_arrowButtonsOnLeft;
            SetGameControlImages(_arrowButtonsOnLeft);
            dataService.SetValue("game_control_arrows_on_left", _arrowButtonsOnLeft);
            dataService.SaveAsync();
        }

        public void MusicButtonPressed(SettingsButton sender)
        {
            // Each settings toggle keeps its own state; the panel only passes the press on.
            sender.ButtonPressed();
        }

        public void SoundButtonPressed(SettingsButton sender)
        {
            sender.ButtonPressed();
        }

        public void VibrationButtonPressed(SettingsButton sender)
        {
            sender.ButtonPressed();
        }

        public void NotificationButtonPressed(SettingsButton sender)
        {
            sender.ButtonPressed();
        }

        public void SuggestionsButtonPressed(SettingsButton sender)
        {

          // Gets the current Android activity through Unity's Java bridge and passes it, with an
          // app id, to a static feedback-form method of a Java plugin class.
          AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
          AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

          AndroidJavaClass HockeyUnityPlugin = new AndroidJavaClass ("net.hockeyapp.unity.HockeyUnityPlugin");
          HockeyUnityPlugin.CallStatic ("startFeedbackForm",new object[]{ "YOUR_HOCKEYAPP_APP_ID", currentActivity });
        }

        public void HelpButtonPressed(SettingsButton sender)
        {
            // A count of 0 becomes 1 before the tutorial loads, so a later StartButton.StartGame
            // sees 1 and treats the next game as the second.
            if (playerModel.gameLaunchCount == 0)
            {
                playerModel.IncreaseGameLaunchCount();
            }
            loadSceneSignal.Dispatch("TutorialScene", TutorialSceneDidLoad, gameObject);
        }

        public void FacebookButtonPressed(Button sender)
        {
          OpenWebPage("https://www.facebook.com/EvliyaCelebiOyun");
        }

        public void TwitterButtonPressed(Button sender)
        {
          OpenWebPage("https://twitter.com/evliyaoyun");
        }


        private void OpenWebPage(string pageUrl)
        {
          Application.OpenURL (pageUrl);
        }

        private void TutorialSceneDidLoad()
        {
            // Tells the tutorial it was opened from help; StartButton sets GameStart instead.
            FindObjectOfType<TutorialManager>().initiator = TutorialManager.InitiatorType.Help;
        }
    }
}
