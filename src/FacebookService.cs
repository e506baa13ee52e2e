using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// The Facebook side of ISocialService: login, the player and the friends who play with their
	/// scores, score publishing and profile pictures.
	/// </summary>
	public class FacebookService : ISocialService
	{
		[Inject]
		public FacebookPictureDownloadedSignal facebookPictureDownloadedSignal { get; set; }

		public bool isInit { get { return FB.IsInitialized; } }
		public bool isLoggedIn { get { return FB.IsLoggedIn; } }
		public bool isPlayersParsed { get; private set; }
		public string id { get { return FB.UserId; } }
		public GamePlayer player { get; private set; }
		public List<GamePlayer> players { get; private set; }

		public FacebookService() {
			players = new List<GamePlayer>();
		}

		public void Init(Action onInit) {
			FB.Init(() => onInit());
		}

		public void Login(Action<bool, string> onLogin) {
			FB.Login("public_profile,user_friends", (string error) => onLogin(error == null, error));
		}

		/// <summary>
		/// Reads the player and the friends' scores, best first, then fetches each picture.
		/// </summary>
		public void RequestUserInfo(Action<bool, string> onComplete) {
			FB.GetScores((List<FBUser> users, string error) => {
				if (error != null) {
					onComplete(false, error);
					return;
				}
				players = new List<GamePlayer>();
				foreach (FBUser user in users) {
					GamePlayer gamePlayer = new GamePlayer { id = user.id, firstName = user.firstName, lastName = user.lastName, score = user.score };
					players.Add(gamePlayer);
					if (user.id == FB.UserId) {
						player = gamePlayer;
					}
				}
				SortPlayers();
				isPlayersParsed = true;
				onComplete(true, null);
				foreach (GamePlayer gamePlayer in players) {
					DownloadPicture(gamePlayer);
				}
			});
		}

		private void DownloadPicture(GamePlayer gamePlayer) {
			FB.GetPicture(gamePlayer.id, (Texture2D texture) => {
				gamePlayer.profilePicture = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, 100);
				facebookPictureDownloadedSignal.Dispatch(gamePlayer.id);
			});
		}

		private void SortPlayers() {
			players.Sort((a, b) => b.score.CompareTo(a.score));
			for (int i = 0; i < players.Count; i++) {
				players[i].ranking = i + 1;
			}
		}

		public void PublishScore(int score) {
			FB.PostScore(score);
		}

		/// <summary>
		/// Puts the player's new score into the list and ranks the list again.
		/// </summary>
		public void UpdateLeadership(int score) {
			if (player != null) {
				player.score = score;
				SortPlayers();
			}
		}

		public void DeleteScore() {
			FB.DeleteScore();
		}

		public void ShowLeaderboard() {
		}

		public string GetAdvertisingId() {
			return GooglePlayGames.PlayGamesPlatform.GetAdvertisingId();
		}
	}
}
