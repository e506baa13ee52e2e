
/*
 * Starts play from the main screen, sending a first-time player to the tutorial and everyone else
 * to the game scene. A missing "didShowTutorial" key marks a first play. That key is set and saved
 * before the tutorial loads, so the next call goes to the game. The launch counter in PlayerModel
 * drives a one-off second-game event. After the game scene loads, the callback tells the scene
 * whether the user started it and what initiated it.
 */
namespace net.fendenor.mobile.evliya
{
    using strange.extensions.mediation.impl;
    using strange.extensions.injector.api;
    using strange.extensions.context.impl;
    using UnityEngine;
    using UnityEngine.UI;

    public class StartButton : View
    {
        #pragma warning disable 0649
        [Inject] public PlayerModel playerModel { get; set; }
        [Inject] public LoadSceneSignal loadSceneSignal { get; set; }
        #pragma warning restore 0649

        [Inject] public IDataService dataService { get; set; }

        private IInjectionBinder injectionBinder;

        /// <summary>
        /// True from the game scene load dispatch until GameSceneDidLoad finishes.
        /// </summary>
        public bool isLoadingGame = false;

        private bool userStartedGame = true;
        public GameInitiatorType initiator = GameInitiatorType.MainScreen;

        public void StartButtonPressed()
        {
            StartGame(true);
        }

        public void StartGame(bool newGame)
        {
            // newGame false skips the tutorial check and goes straight to the game scene.
            if (dataService.GetValue("didShowTutorial") == null && newGame)
            {
                playerModel.IncreaseGameLaunchCount();
                dataService.SetValue("didShowTutorial", true);
                dataService.SaveAsync();
                loadSceneSignal.Dispatch("TutorialScene", TutorialSceneDidLoad, gameObject);
            }
            else
            {
                // Only a count of exactly 1 sends the event; raising it to 2 keeps the event from
                // firing again.
                if (playerModel.gameLaunchCount == 1)
                {
                    playerModel.IncreaseGameLaunchCount();
                    SendSecondPlayGameEvent();
                }
                isLoadingGame = true;
                loadSceneSignal.Dispatch("GameScene", GameSceneDidLoad, gameObject);
                userStartedGame = newGame;
            }
        }

        private void GameSceneDidLoad()
        {

            // If the first context is not an EvliyaContext, the field keeps the binder it held
            // before.
            EvliyaContext evliyaContext = Context.firstContext as EvliyaContext;
            if (evliyaContext != null)
            {
                injectionBinder = evliyaContext.injectionBinder;
            }
            GameDidLoadSignal signal = injectionBinder.GetInstance<GameDidLoadSignal>();
            // userStartedGame carries the newGame flag that was passed to StartGame.
            signal.Dispatch(userStartedGame);

            GameProgressData gameProgressData = injectionBinder.GetInstance<GameProgressData>();
            gameProgressData.initiator = initiator;

            isLoadingGame = false;
        }

        private void TutorialSceneDidLoad()
        {
            FindObjectOfType<TutorialManager>().initiator = TutorialManager.InitiatorType.GameStart;
        }

        private void SendSecondPlayGameEvent()
        {
            AdXService adXService = new AdXService();
            adXService.SendAdXEvent("2ndGameStart");
        }
    }
}
