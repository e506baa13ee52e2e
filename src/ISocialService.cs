using System;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// One face for the social services: init, login, the player and friends, and the leaderboard.
	/// </summary>
	public interface ISocialService
	{
		bool isInit { get; }
		bool isLoggedIn { get; }
		bool isPlayersParsed { get; }
		string id { get; }
		GamePlayer player { get; }
		List<GamePlayer> players { get; }
		void Init(Action onInit);
		void Login(Action<bool, string> onLogin);
		void RequestUserInfo(Action<bool, string> onComplete);
		void PublishScore(int score);
		void UpdateLeadership(int score);
		void DeleteScore();
		void ShowLeaderboard();
		string GetAdvertisingId();
	}
}
