/*
 * Adapts the Google Play Games platform to ISocialService. Login state, the user ID and the
 * advertising ID come straight from the platform. A single GamePlayer, created in the constructor,
 * is filled in by RequestUserInfo and refreshed by UpdateLeadership from the platform's rank
 * reply. The players list only ever holds that one player.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// The Google Play side of ISocialService: sign-in, the leaderboard and the player's rank.
	/// </summary>
	public class GooglePlusService : ISocialService
	{
		public bool isInit { get { return PlayGamesPlatform.IsActivated; } }
		public bool isLoggedIn { get { return PlayGamesPlatform.IsAuthenticated; } }
		public bool isPlayersParsed { get; private set; }
		public string id { get { return PlayGamesPlatform.localUserId; } }
		public GamePlayer player { get; private set; }
		public List<GamePlayer> players { get; private set; }

		public GooglePlusService() {
			// The player exists from construction, so the rank callbacks can write to it without a
			// null check.
			player = new GamePlayer();
			players = new List<GamePlayer>();
		}

		public void Init(Action onInit) {
			PlayGamesPlatform.Activate();
			// The callback runs synchronously, right after Activate returns.
			onInit();
		}

		public void Login(Action<bool, string> onLogin) {
			PlayGamesPlatform.Authenticate((string error) => onLogin(error == null, error));
		}

		/// <summary>
		/// Reads the player's name, rank and best score from the leaderboard.
		/// </summary>
		public void RequestUserInfo(Action<bool, string> onComplete) {
			// When not logged in, it reports failure at once and leaves player and isPlayersParsed
			// unchanged.
			if (!isLoggedIn) {
				onComplete(false, "Not logged in");
				return;
			}
			player.id = PlayGamesPlatform.localUserId;
			player.firstName = PlayGamesPlatform.localUserName;
			PlayGamesPlatform.LoadPlayerRank((int rank, long score) => {
				player.ranking = rank;
				player.score = (int)score;
				// The list is replaced with a new one containing only the local player.
				players = new List<GamePlayer> { player };
				isPlayersParsed = true;
				onComplete(true, null);
			});
		}

		public void PublishScore(int score) {
			PlayGamesPlatform.ReportScore(score);
		}

		/// <summary>
		/// The rank and score come from the platform's LoadPlayerRank reply, not from the value
		/// passed in.
		/// </summary>
		public void UpdateLeadership(int score) {
			PlayGamesPlatform.LoadPlayerRank((int rank, long best) => {
				player.ranking = rank;
				player.score = (int)best;
			});
		}

		public void DeleteScore() {
		}

		public void ShowLeaderboard() {
			PlayGamesPlatform.ShowLeaderboardUI();
		}

		public string GetAdvertisingId() {
			return PlayGamesPlatform.GetAdvertisingId();
		}
	}
}
