/*
 * Friends leaderboard panel. Until the Facebook connection signal arrives it shows a connect view
 * and the stored high score, which the high-score signal keeps current. Once connected it removes
 * those views and fills the scroll content with one cell per Facebook player, marking the player's
 * own cell. A Google Play button goes after at most the first four players, and an invite cell
 * goes at the end.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class LeadershipPanel : View
	{	
		public Image connectView = null;
		public LeadershipView offlineScoreView = null;
		public GameObject leadershipViewPrefab = null;
		public GameObject googlePlayButtonPrefab = null;
		public ScrollViewContent scrollViewContent = null;

        [Inject]
        public FacebookConnectionEstablishedSignal facebookConnectionEstablishedSignal { get; set; }

        [Inject]
        public PlayerModel playerModel { get; set; }

        [Inject]
        public HighScoreUpdateSignal highScoreUpdateSignal { get; set; }

        [Inject]
        public SocialServiceManager socialServiceManager { get; set; }

		protected override void Start ()
		{
			base.Start ();
			facebookConnectionEstablishedSignal.AddListener (OnFacebookConnectionEstablish);
			highScoreUpdateSignal.AddListener (OnHighScoreUpdate);
			if(offlineScoreView != null)
			{
				// The offline view shows the stored high score with group separators.
				offlineScoreView.score.text = playerModel.GetHighScore ().ToString ("N0");
			}
			// Subscribing comes first, so a connection reported by this check reaches
			// OnFacebookConnectionEstablish.
			socialServiceManager.CheckFacebookConnection ();
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			facebookConnectionEstablishedSignal.RemoveListener (OnFacebookConnectionEstablish);
			highScoreUpdateSignal.RemoveListener (OnHighScoreUpdate);
		}

		public void FacebookConnectPressed ()
		{
			socialServiceManager.ConnectToFacebook ();
		}

		void OnHighScoreUpdate ()
		{
			// Once HideOfflineViews destroys the view, Unity's null comparison makes this check
			// skip it.
			if(offlineScoreView != null)
			{
				offlineScoreView.score.text = playerModel.GetHighScore ().ToString ("N0");
			}
		}

		public void OnFacebookConnectionEstablish ()
		{
			PrepareLeadership ();
		}

		void PrepareLeadership ()
		{
			HideOfflineViews ();
			ClearLeadershipViews ();
			PrepareCells();
		}

		void HideOfflineViews ()
		{
			// Both views are removed from the scroll content before they are destroyed, so the
			// content no longer holds their transforms.
			scrollViewContent.RemoveTransform (connectView.GetComponent<RectTransform> ());
			scrollViewContent.RemoveTransform (offlineScoreView.gameObject.GetComponent<RectTransform> ());
			Destroy (connectView.gameObject);
			Destroy (offlineScoreView.gameObject);
		}

		void ClearLeadershipViews ()
		{
			scrollViewContent.ClearAllTransforms ();
		}

		void PrepareCells ()
		{
			List<GamePlayer> players = socialServiceManager.GetFacebookPlayers ();

			// Position of the Google Play button: after four players, or after all of them when
			// there are fewer.
			int googlePlaySlotCount = players.Count >= 4 ? 4 : players.Count;
			// Runs one pass beyond the players so the button is still placed when its slot equals
			// players.Count. With 2 players, passes 0 and 1 add players and pass 2 adds only the
			// button. With 6 players the button goes between the fourth and fifth, and with none
			// it comes first.
			for(int i = 0; i < players.Count + 1; i++)
			{
				GamePlayer gamePlayer = null;
				if(i < players.Count)
				{
					gamePlayer = players [i];
				}

				if (i == googlePlaySlotCount)
				{
					CreateGooglePlayButton ();
				}

                if (gamePlayer != null)
                {
                    // Compares with the self player using ==; the match gets the self styling.
                    if (gamePlayer == socialServiceManager.GetSelfFacebookPlayer())
                    {
                        CreateNewLeadershipView(gamePlayer, true);
                    }
                    else
                    {
                        CreateNewLeadershipView(gamePlayer, false);
                    }
                }
			}
			
			// The invite cell always ends the list.
			CreateInviteLeadershipView ();
		}

		void CreateGooglePlayButton ()
		{
			GameObject googlePlayButton = (GameObject)Instantiate (googlePlayButtonPrefab);
			scrollViewContent.AddTransform (googlePlayButton.transform);
		}

		void CreateNewLeadershipView (GamePlayer player, bool selfPlayer)
		{
			GameObject leadershipViewObject = (GameObject)Instantiate (leadershipViewPrefab);
			LeadershipView lv = leadershipViewObject.GetComponent<LeadershipView> ();
			// Set right after Instantiate and before the view's Start, which reads it.
			lv.SetGamePlayer (player, selfPlayer);
			scrollViewContent.AddTransform (leadershipViewObject.transform);
		}
		
		void CreateInviteLeadershipView ()
		{
			GameObject leadershipViewObject = (GameObject)Instantiate (leadershipViewPrefab);
			LeadershipView lv = leadershipViewObject.GetComponent<LeadershipView> ();
			lv.PrepareInviteCell ();
			scrollViewContent.AddTransform (leadershipViewObject.transform);
		}
	}
}
