/*
 * Google Play leaderboard button that shows a localized connect label until the connection signal
 * arrives, then swaps in the player's global rank. Start subscribes before asking the social
 * service to check the connection, so a signal dispatched during that check reaches the handler.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class GooglePlayButton : View
	{
		public Image backgroundImage;
		public Text connectText = null;
		public Text rankingHeaderText = null;
		public Text rankingText = null;

        [Inject]
        public GooglePlusConnectionEstablishedSignal googlePlusConnectionEstablishedSignal { get; set; }

        [Inject]
        public net.fendenor.mobile.localization.ILocalizationManager localizationManager { get; set; }

        [Inject]
        public PlayerModel playerModel { get; set; }

        [Inject]
        public SocialServiceManager socialServiceManager { get; set; }

		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void Start ()
		{
			base.Start ();
			googlePlusConnectionEstablishedSignal.AddListener (OnGooglePlayConnectionEstablish);
			connectText.text = localizationManager.GetLocalizedString ("CONNECT");
			rankingHeaderText.text = localizationManager.GetLocalizedString ("GLOBAL_RANK");
			socialServiceManager.CheckGooglePlayConnection ();
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			googlePlusConnectionEstablishedSignal.RemoveListener (OnGooglePlayConnectionEstablish);
		}

		public void GooglePlayConnectPressed ()
		{
			socialServiceManager.GooglePlayButtonPressed ();
		}

		public void OnGooglePlayConnectionEstablish ()
		{
			// Ranks of zero or below count as no rank and show a dash; e.g. 0 shows "-", while 37
			// shows "37".
			if (socialServiceManager.GetGooglePlayRanking () > 0)
			{
				rankingText.text = socialServiceManager.GetGooglePlayRanking ().ToString ();
			}
			else
			{
				rankingText.text = "-";
			}

			// Hides the connect prompt and shows the rank header and value in its place.
			connectText.gameObject.SetActive (false);
			rankingHeaderText.gameObject.SetActive (true);
			rankingText.gameObject.SetActive (true);
		}
	}
}
