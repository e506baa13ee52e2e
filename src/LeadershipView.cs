/*
 * One leaderboard row, shown either as a Facebook player's name, score, rank and picture or as an
 * invite cell. The panel calls SetGamePlayer or PrepareInviteCell right after instantiating the
 * row, and Start then fills the cell from that state. A picture-downloaded signal later swaps in
 * the profile picture.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class LeadershipView : View
	{
		public Text ranking = null;
		public Image playerImageBackground = null;
		public Image playerImage = null;
		public Text playerName = null;
		public Text score = null;
		public Button inviteButton = null;
		public Text inviteText = null;
		public Image background = null;
		public Sprite invitePlayerSprite = null;
		public Sprite selfBackgroundSprite = null;
		GamePlayer _player;
		bool _isInviteCell = false;
		bool _isSelfPlayer = false;

        [Inject]
        public FacebookPictureDownloadedSignal facebookPictureDownloadedSignal { get; set; }

        [Inject]
        public net.fendenor.mobile.localization.ILocalizationManager localizationManager { get; set; }

		protected override void Start ()
		{
			base.Start ();
			facebookPictureDownloadedSignal.AddListener (OnFacebookPictureDownload);
			inviteText.text = localizationManager.GetLocalizedString ("INVITE");

			// Invite cells are fully set up in PrepareInviteCell, so filling in player fields is
			// skipped for them.
			if(!_isInviteCell)
			{
				PrepareCell ();
			}
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			// Guarded in case the signal was never injected.
			if(facebookPictureDownloadedSignal != null)
			{
				facebookPictureDownloadedSignal.RemoveListener (OnFacebookPictureDownload);
			}
		}

		public void PrepareInviteCell ()
		{
			_isInviteCell = true;
			playerName.gameObject.SetActive (false);
			score.gameObject.SetActive (false);
			inviteButton.gameObject.SetActive (true);
			inviteText.gameObject.SetActive (true);
			playerImageBackground.sprite = invitePlayerSprite;
			playerImage.gameObject.SetActive (false);
			ranking.text = "!";
		}

		public void InviteButtonPressed ()
		{
			FacebookUtil.InviteFacebookFrineds (localizationManager.GetLocalizedString ("InviteTitle"),
			                                    localizationManager.GetLocalizedString ("InviteMessage"));
		}

		public void SetGamePlayer (GamePlayer player, bool isSelfPlayer)
		{
			_player = player;
			_isSelfPlayer = isSelfPlayer;
		}

		void PrepareCell ()
		{
			// With no player set, the prefab's default texts remain.
			if(_player != null)
			{
				playerName.text = _player.GetPlayerName();
				score.text = _player.score.ToString("N0");
				ranking.text = _player.ranking.ToString();
				playerImage.sprite = _player.profilePicture;
				if(_isSelfPlayer)
				{
					background.sprite = selfBackgroundSprite;
				}
			}
		}

		void OnFacebookPictureDownload (string id)
		{
			// Reacts only to a download for this row's player id and only once a picture exists,
			// since every row hears each download signal.
			if(_player != null && _player.profilePicture != null && string.Equals(_player.id, id))
			{
				playerImage.sprite = _player.profilePicture;
			}
		}
	}
}
