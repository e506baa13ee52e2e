/*
 * Runs the in-game pause menu, which starts hidden and refreshes its objectives panel each time it
 * is shown. Resume hides the menu and shows a countdown object; that object is created once from a
 * Resources prefab and then reused. Quit opens a generic warning popup whose red button unpauses
 * audio, saves level progress, sends one "GameEnd" event per game-end record, and then dispatches
 * a load of "MenuScene". The music, sound and vibration handlers pass the press to the
 * SettingsButton that sent it, and that button flips its own setting.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    public class PauseView : View
    {
        /// <summary>
        /// Cached after the first Resources.Load, so later countdown creations skip the load.
        /// </summary>
        private GameObject countdownPrefab;
        /// <summary>
        /// Created on the first resume and reused after that; ShowCountdown creates it only while
        /// this is null.
        /// </summary>
        private GameObject countdown;

        /// <summary>
        /// Looked up once in Awake and may be null if no child carries the component, so Show
        /// checks it first.
        /// </summary>
        private ObjectivesPanel objectivesPanel;
        
        public PauseView()
        {
        }
        
        // menü sahnesine dönmek için sinyal
        [Inject] public LoadSceneSignal loadSceneSignal { get; set; }

        [Inject] public GameDidEndSignal gameDidEndSignal { get; set; }

        [Inject] public IKontagentService kontagentService { get; set; }

        [Inject] public GameProgressData gameProgressData { get; set; }

        [Inject] public PopupManager popupManager { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // GetComponentInChildren without includeInactive searches only active objects, so a
            // panel on an inactive child is not found.
            objectivesPanel = this.gameObject.GetComponentInChildren<ObjectivesPanel>();
        }

        protected override void Start()
        {
            base.Start();
            // Start runs once, after Awake, so the view begins hidden and later Show calls are not
            // undone by it.
            this.Hide();
        }

        public void Show()
        {
            if (objectivesPanel != null)
            {
                // Reloaded before activation, so the panel shows current objectives when it
                // becomes visible.
                objectivesPanel.ReloadObjectives();
            }
            
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

        public void ResumeButtonPressed()
        {
            // The countdown is parented to the canvas found from this object rather than to this
            // view.
            Hide();
            ShowCountdown();
        }

        // Quit
        public void QuitButtonPressed()
        {
            ShowGameQuitWarningPopup();
        }

        public void MusicButtonPressed(SettingsButton sender)
        {
            // The sender keeps its own state, so this view only forwards the press.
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

        private void MenuSceneDidLoad()
        {
            // Runs only as the callback passed with the scene load in QuitGame.
            gameDidEndSignal.Dispatch();
        }

        private void ShowCountdown()
        {
            if (countdown == null)
            {
                CreateCountdown();
            }

            // Done on every resume, even for a reused countdown; passing false keeps the prefab's
            // local layout instead of its world position.
            countdown.transform.SetParent(MenuUtil.FindParentCanvasTransform(this.gameObject), false);

            Countdown countdownScript = countdown.GetComponent<Countdown>();
            countdownScript.ShowCountdownView();
        }

        private void CreateCountdown()
        {
            if (countdownPrefab == null)
            {
                countdownPrefab = Resources.Load("MenuElements/Countdown") as GameObject;
            }

            countdown = Instantiate(countdownPrefab) as GameObject;
        }


        public void ShowGameQuitWarningPopup()
        {
            // The popup is requested for this pause view's object.
            GenericPopup popup = popupManager.GetGenericPopup(this.gameObject); //gameObject pause view ın gameObjecti

            // These fields take text keys, not literal strings.
            popup.mainTextKey = "GAME_QUIT_WARNING";
            popup.redButtonTextKey = "QUIT_GAME";
            popup.mainButton.SetActive(true);
            popup.closeButton.SetActive(true);

            // The main button gets the red sprite to match the red button text key set above.
            popup.mainButton.GetComponent<UnityEngine.UI.Image>().sprite = popup.redButtonSprite;

            // QuitGame runs only when the popup invokes this action, not when the popup opens.
            popup.redButtonAction = () =>
            {
                QuitGame();
            };
            popup.SetBackgroundPanelActive(true);
            popup.ShowPopup();
        }

        private void QuitGame()
        {
            // AudioListener.pause is global and outlives the scene change, so it is cleared before
            // leaving.
            AudioListener.pause = false;

            // Called before the events are built, so the events read the data after this update.
            gameProgressData.SetLevelProgressData();

            // gameprogressdata quit olayını parametre olarak geçiyoruz
            foreach (GameEndData gameEndData in gameProgressData.gameEndDataList)
            {
                // One event per list entry, so an empty list sends nothing; only the JSON payload
                // differs between events, since the level ID and score are the same each time.
                kontagentService.SendEventWithData("GameEnd", gameProgressData.currentLevelSlice.ID.ToString(), null, "Quit",
                    null, gameProgressData.currentScore.ToString(), gameEndData.toJSON());
            }

            loadSceneSignal.Dispatch("MenuScene", MenuSceneDidLoad, gameObject);
        }


    }

}
