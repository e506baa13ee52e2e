/*
 * On-screen touch controls. Four buttons forward to the InputManager found in the scene, and game
 * signals show or hide the whole panel. The panel starts hidden in Awake. It is shown on start,
 * resume and respawn only when no controller is connected, and hidden on pause and on end-game
 * popups. A saved preference can mirror the layout so the arrow buttons sit bottom-right and the
 * action buttons bottom-left.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class ControlButtons : View
    {
        public CustomButton upButton;
        public CustomButton downButton;
        public CustomButton slideButton;
        public CustomButton throwButton;

        public GameObject arrowControlsPanel;
        public GameObject actionControlsPanel;

        public Image swipeImage;
        public Image axeImage;

        /// <summary>
        /// Found once in Awake by scene search; the button handlers and visibility checks assume it
        /// was found.
        /// </summary>
        InputManager _inputManager;


        // ---------------------------------------------------------------------
        // Injections
        // ---------------------------------------------------------------------

        [Inject]
        public GameDidStartSignal gameDidStartSignal { get; set; }

        [Inject]
        public GameDidResumeSignal gameDidResumeSignal { get; set; }

        [Inject]
        public GameDidPauseSignal gameDidPauseSignal { get; set; }

        [Inject]
        public ShowEndGamePopupsSignal showEndGamePopupSignal { get; set; }

        [Inject]
        public RespawnPlayerSignal respawnPlayerSignal { get; set; }

        [Inject]
        public IDataService dataService { get; set; }

        [Inject]
        public GameProgressData gameProgressData { get; set; }


        // ---------------------------------------------------------------------
        // Unity Lifecycle methods
        // ---------------------------------------------------------------------

        protected override void Awake()
        {
            base.Awake();

            // FindObjectOfType only returns active objects, so the InputManager must already be
            // active when this wakes.
            _inputManager = FindObjectOfType<InputManager>();

            // button listeners
            upButton.OnFire += OnUp;
            downButton.OnFire += OnDown;
            slideButton.OnFire += OnSlide;
            throwButton.OnFire += OnThrow;

            // signal listeners
            gameDidStartSignal.AddListener(OnGameStart);
            gameDidResumeSignal.AddListener(OnGameResume);
            gameDidPauseSignal.AddListener(OnGamePause);
            showEndGamePopupSignal.AddListener(OnShowEndGamePopup);
            respawnPlayerSignal.AddListener(OnRespawnPlayer);

            // Hidden until a game signal arrives. The listeners were added first; deactivating
            // removes none of them, so signals still reach this inactive object.
            gameObject.SetActive(false);

            ArrangeButtonPositions();
        }


        private void ArrangeButtonPositions()
        {
            // A missing key counts as arrows on the left. A stored value must be a boxed bool or
            // the cast throws.
            bool arrowOnTheLeft = dataService.GetValue ("game_control_arrows_on_left") == null ? true : (bool) dataService.GetValue ("game_control_arrows_on_left");

            if (!arrowOnTheLeft) 
            {
                RectTransform arrowControlsTransform = arrowControlsPanel.GetComponent<RectTransform> ();
                RectTransform actionControlsTransform = actionControlsPanel.GetComponent<RectTransform> ();

                Vector2 bottomLeftVector2 = new Vector2 (0, 0);
                Vector2 bottomRightVector2 = new Vector2 (1, 0);

                // Mirroring swaps each panel's anchor to the opposite bottom corner and negates
                // its anchored x, so it keeps its distance from its new edge; for example, x=150
                // from bottom-left becomes -150 from bottom-right.
                arrowControlsTransform.anchorMin = bottomRightVector2;
                arrowControlsTransform.anchorMax = bottomRightVector2;
                actionControlsTransform.anchorMin = bottomLeftVector2;
                actionControlsTransform.anchorMax = bottomLeftVector2;

                arrowControlsTransform.anchoredPosition = new Vector2 (arrowControlsTransform.anchoredPosition.x * -1, arrowControlsTransform.anchoredPosition.y);
                actionControlsTransform.anchoredPosition = new Vector2 (actionControlsTransform.anchoredPosition.x * -1, actionControlsTransform.anchoredPosition.y);

                RectTransform swipeImageRectT = swipeImage.GetComponent<RectTransform> ();
                swipeImageRectT.anchorMin = bottomLeftVector2;
                swipeImageRectT.anchorMax = bottomLeftVector2;
                swipeImageRectT.anchoredPosition = new Vector2 (swipeImageRectT.anchoredPosition.x * -1, swipeImageRectT.anchoredPosition.y);

                RectTransform axeImageRectT = axeImage.GetComponent<RectTransform> ();
                axeImageRectT.anchorMin = bottomLeftVector2;
                axeImageRectT.anchorMax = bottomLeftVector2;
                // The axe image is not mirrored. Its x is set to half its own width, which puts it
                // flush with the left edge when its pivot is centred.
                axeImageRectT.anchoredPosition = new Vector2 (axeImageRectT.rect.width/2, axeImageRectT.anchoredPosition.y);
            }
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();

            gameDidStartSignal.RemoveListener(OnGameStart);
            gameDidResumeSignal.RemoveListener(OnGameResume);
            gameDidPauseSignal.RemoveListener(OnGamePause);
            showEndGamePopupSignal.RemoveListener(OnShowEndGamePopup);
            // Signal bindings can outlive this view, so each signal listener added in Awake is
            // removed here.
            respawnPlayerSignal.RemoveListener(OnRespawnPlayer);
        }


        // ---------------------------------------------------------------------
        // Private methods and signal listeners
        // ---------------------------------------------------------------------

        private void OnUp()
        {
            _inputManager.Up();
        }

        private void OnDown()
        {
            _inputManager.Down();
        }

        private void OnSlide()
        {
            _inputManager.Slide();
        }

        private void OnThrow()
        {
            _inputManager.Throw();
        }


        private void OnGameStart()
        {
            // A connected controller keeps the touch controls hidden.
            gameObject.SetActive(!_inputManager.controllerConnected);
        }

        private void OnGameResume()
        {
            gameObject.SetActive(!_inputManager.controllerConnected);
        }

        private void OnGamePause()
        {
            gameObject.SetActive(false);
        }

        private void OnShowEndGamePopup(bool shouldShowRespawnPopup)
        {
            // Hidden whether or not a respawn popup will follow.
            gameObject.SetActive(false);
        }

        private void OnRespawnPlayer()
        {
            // A respawn while paused leaves the panel hidden; the resume signal shows it later.
            if (!gameProgressData.isGamePaused)
                gameObject.SetActive(!_inputManager.controllerConnected);
        }
    }
}
