
/*
 * Coordinates the Facebook and Google Plus connections through signals and keeps the player's
 * score in step with each service. Connect requests go out on the connect signals. The matching
 * response signals, subscribed in PostConstruct and unsubscribed in the finalizer, report success
 * or failure. On success, scores are synchronised and an established signal is dispatched; on
 * failure, an error popup is shown, and the loading widget is closed either way. The Init
 * callbacks reconnect automatically only when a login or a stored connection flag is already
 * present.
 */
namespace net.fendenor.mobile.evliya
{
    public class SocialServiceManager
    {
        /// <summary>
        /// The two ISocialService instances are told apart by the SocialServiceType name given to
        /// each injection.
        /// </summary>
        [Inject(SocialServiceType.FACEBOOK)]
        public ISocialService facebookService{ get; set; }
        [Inject(SocialServiceType.GOOGLEPLUS)]
        public ISocialService googlePlusService{ get; set; }

        [Inject]
        public FacebookConnectSignal facebookConnectSignal{ get;	set; } 
        [Inject]
        public FacebookConnectResponseSignal facebookConnectResponseSignal{ get;	set; } 
        [Inject]
        public FacebookConnectionEstablishedSignal facebookConnectionEstablishedSignal{ get;	set; }

        [Inject]
        public GooglePlusConnectSignal googlePlusConnectSignal{ get;	set; } 
        [Inject]
        public GooglePlusConnectResponseSignal googlePlusConnectResponseSignal{ get;	set; } 
        [Inject]
        public GooglePlusConnectionEstablishedSignal googlePlusConnectionEstablishedSignal{ get;	set; }

        [Inject]
        public PlayerModel playerModel{ get;	set; }
        [Inject]
        public PopupManager popupManager{ get;	set; }
        [Inject]
        public LoadingWidgetManager loadingWidgetManager{ get;	set; }
        
        
        /// <summary>
        /// Listeners are removed only when the garbage collector finalises this object, so the
        /// handlers stay subscribed until then.
        /// </summary>
        ~SocialServiceManager()
        {
            facebookConnectResponseSignal.RemoveListener(OnFacebookConnectResponse);
            googlePlusConnectResponseSignal.RemoveListener(OnGooglePlusConnectResponse);
        }
        
        
        [PostConstruct]
        public void PostConstruct()
        {
            facebookConnectResponseSignal.AddListener(OnFacebookConnectResponse);
            googlePlusConnectResponseSignal.AddListener(OnGooglePlusConnectResponse);
        }

        private void ShowConnectionErrorPopup(string errorMessage)
        {
            // The argument is a localisation key placed in mainTextKey and shown as an error
            // popup.
            GenericPopup genericPopup = popupManager.GetGenericPopup(null);
            genericPopup.mainTextKey = errorMessage;
            genericPopup.PrepareForErrorPopup();
            genericPopup.ShowPopup();
        }

        #region Facebook Methods.
        public void CheckFacebookConnection()
        {
            // These two checks are independent. A logged-out service starts Init, and if the
            // service already holds parsed players, the connection is treated as established in
            // the same call.
            if (facebookService.isLoggedIn == false) 
            {
                facebookService.Init(OnFacebookInit);
            }
            
            if (facebookService.isPlayersParsed) 
            {
                FacebookConnectionEstablished();
            }
        }

        public void ConnectToFacebook()
        {
            // Opens the loading widget that OnFacebookConnectResponse closes. This path dispatches
            // the connect signal with false, while OnFacebookInit dispatches true.
            loadingWidgetManager.OpenLoadingWidget(null);
            facebookConnectSignal.Dispatch(false);
        }

        #region Getters
        public System.Collections.Generic.List<GamePlayer> GetFacebookPlayers ()
        {
            return facebookService.players;
        }

        public GamePlayer GetSelfFacebookPlayer ()
        {
            return facebookService.player;
        }
        #endregion

        #region Methods fired by the service.
        private void OnFacebookInit()
        {
            if (facebookService.isLoggedIn) 
            {
                facebookConnectSignal.Dispatch(true);
            }
        }

        private void FacebookConnectionEstablished()
        {			
            SynchronizeScoresWithFacebook();
            facebookConnectionEstablishedSignal.Dispatch();
        }

        private void SynchronizeScoresWithFacebook()
        {
            // Whichever side holds the higher score wins. A higher local high score is passed to
            // PublishScore and UpdateLeadership, a higher service score is written with
            // SetLastScore and saved, and equal scores change nothing. For example, local 1200
            // against service 900 publishes 1200, and local 500 against 900 stores 900.
            // facebookService.player must be set.
            if (playerModel.GetHighScore() > facebookService.player.score) 
            {
                facebookService.PublishScore(playerModel.GetHighScore());
                facebookService.UpdateLeadership(playerModel.GetHighScore());
            } 
            else if (playerModel.GetHighScore() < facebookService.player.score) 
            {
                playerModel.SetLastScore(facebookService.player.score);
                playerModel.SavePlayerModel();
            }
        }
        
        private void OnFacebookConnectResponse(bool success, string errorMessage)
        {
            if (success) 
            {
                FacebookConnectionEstablished();
            } 
            else 
            {
                ShowConnectionErrorPopup("FACEBOOK_CONNECT_ERROR");
            }

            // Closed on success and on failure alike.
            loadingWidgetManager.CloseLoadingWidget();
        }
        #endregion
        
        #endregion

        #region Google Plus Methods
        /// <summary>
        /// When not logged in, Init is started, and OnGooglePlusInit reconnects only if
        /// playerModel.connectedGooglePlay is set.
        /// </summary>
        public void CheckGooglePlayConnection ()
        {
            if (googlePlusService.isLoggedIn) 
            {
                GooglePlayConnectionEstablished ();
            } 
            else 
            {
                googlePlusService.Init (OnGooglePlusInit);
            }
        }

        public int GetGooglePlayRanking()
        {
            // Reads the service's player directly, so googlePlusService.player must be set.
            return googlePlusService.player.ranking;
        }
        public void GooglePlayButtonPressed ()
        {
            if (googlePlusService.isLoggedIn) 
            {
                googlePlusService.ShowLeaderboard ();
            } 
            else
            {
                // Opened before connecting and closed by OnGooglePlusConnectResponse whatever the
                // result.
                loadingWidgetManager.OpenLoadingWidget (null, 0.5f);
                ConnectToGooglePlay ();
            }
        }

        private void ConnectToGooglePlay () 
        {
            googlePlusConnectSignal.Dispatch ();
        }
     
        #region Methods fired by the service.
		
        private void OnGooglePlusInit()
        {
            if (playerModel.connectedGooglePlay) 
            {
                googlePlusConnectSignal.Dispatch();
            }
        }

        private void GooglePlayConnectionEstablished()
        {			
            SynchronizeScoresWithGooglePlay();
            googlePlusConnectionEstablishedSignal.Dispatch();
        }
		
        private void SynchronizeScoresWithGooglePlay()
        {
            // Uses the same rule as the Facebook sync: the higher local score is published, and
            // the higher service score is stored with SetLastScore and saved.
            if (playerModel.GetHighScore() > googlePlusService.player.score) 
            {
                googlePlusService.PublishScore(playerModel.GetHighScore());
                googlePlusService.UpdateLeadership(playerModel.GetHighScore());
            } 
            else if(playerModel.GetHighScore() < googlePlusService.player.score) 
            {
                playerModel.SetLastScore(googlePlusService.player.score);
                playerModel.SavePlayerModel();
            }
        }

        private void OnGooglePlusConnectResponse(bool success)
        {
            if (success) 
            {
                GooglePlayConnectionEstablished();
                // The connect info is updated only after scores are synchronised and the
                // established signal has been dispatched.
                playerModel.UpdateGooglePlayConnectInfo();
            } 
            else 
            {
                ShowConnectionErrorPopup("GOOGLEPLAY_CONNECT_ERROR");
            }

            loadingWidgetManager.CloseLoadingWidget();
        }
        #endregion

        #endregion
    }
}
