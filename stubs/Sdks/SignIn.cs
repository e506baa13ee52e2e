// Stand-ins for the sign-in SDKs behind the game's FacebookService and GooglePlusService. No account
// is on this machine, so nobody is signed in; only a test's own call (SignInForTest) puts a player in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook {
    public class FBUser {
        public string id, firstName, lastName;
        public int score;
    }

    public static class FB {
        static FBUser account;
        static List<FBUser> friends = new List<FBUser>();
        static bool hasToken;
        public static bool IsInitialized { get; private set; }
        /// <summary>A login is kept on the device and comes back with Init at the next start.</summary>
        public static bool IsLoggedIn { get { return IsInitialized && hasToken; } }
        internal static void Restart() { IsInitialized = false; }
        public static string UserId { get { return IsLoggedIn ? account.id : null; } }

        public static void Init(Action onInitComplete) { IsInitialized = true; onInitComplete(); }
        /// <summary>Calls back with null on success, else the error.</summary>
        public static void Login(string scope, Action<string> callback) {
            if (account == null) { callback("No Facebook account is signed in on this device"); return; }
            hasToken = true;
            callback(null);
        }
        public static void GetProfile(Action<FBUser, string> callback) {
            if (!IsLoggedIn) callback(null, "Not logged in"); else callback(account, null);
        }
        /// <summary>The player and the friends who play, with their scores.</summary>
        public static void GetScores(Action<List<FBUser>, string> callback) {
            if (!IsLoggedIn) callback(null, "Not logged in"); else callback(new[] { account }.Concat(friends).ToList(), null);
        }
        public static void PostScore(int score) {
            if (!IsLoggedIn) return;
            account.score = score;
            Debug.Log("[facebook] score " + score + " posted for " + account.id);
        }
        public static void DeleteScore() { if (IsLoggedIn) account.score = 0; }
        public static void GetPicture(string userId, Action<Texture2D> callback) {
            if (IsLoggedIn) callback(new Texture2D(50, 50) { name = userId });
        }
        public static void AppRequest(string message, string title) {
            Debug.Log("[facebook] app request '" + title + "': " + message + (IsLoggedIn ? "" : " (not logged in: not sent)"));
        }
        /// <summary>For tests only: an account with these friends is on the device.</summary>
        public static void SignInForTest(FBUser player, params FBUser[] playerFriends) {
            account = player; friends = playerFriends.ToList(); hasToken = false;
        }
    }
}

namespace GooglePlayGames {
    public static class PlayGamesPlatform {
        static string accountId, accountName;
        static readonly Dictionary<string, long> leaderboard = new Dictionary<string, long>();
        public static bool IsActivated { get; private set; }
        public static bool IsAuthenticated { get; private set; }
        public static string localUserId { get { return IsAuthenticated ? accountId : null; } }
        public static string localUserName { get { return IsAuthenticated ? accountName : null; } }

        public static void Activate() { IsActivated = true; }
        internal static void Restart() { IsActivated = false; IsAuthenticated = false; }
        /// <summary>Calls back with null on success, else the error.</summary>
        public static void Authenticate(Action<string> callback) {
            if (accountId == null) { callback("No Google account is signed in on this device"); return; }
            IsAuthenticated = true;
            callback(null);
        }
        public static void ReportScore(long score) {
            if (!IsAuthenticated) return;
            if (!leaderboard.TryGetValue(accountId, out long best) || score > best) leaderboard[accountId] = score;
            Debug.Log("[google play] score " + score + " reported");
        }
        /// <summary>The player's rank (1 is best) and best score, or 0 when not on the board.</summary>
        public static void LoadPlayerRank(Action<int, long> callback) {
            if (!IsAuthenticated || !leaderboard.ContainsKey(accountId)) { callback(0, 0); return; }
            long mine = leaderboard[accountId];
            callback(1 + leaderboard.Values.Count(v => v > mine), mine);
        }
        public static void ShowLeaderboardUI() { Debug.Log("[google play] leaderboard shown"); }
        public static string GetAdvertisingId() { throw new InvalidOperationException("Google Play services are not available"); }
        /// <summary>For tests only: an account is on the device, and other players' best scores are on the board.</summary>
        public static void SignInForTest(string id, string name, params long[] otherScores) {
            accountId = id; accountName = name; IsAuthenticated = false; leaderboard.Clear();
            for (int i = 0; i < otherScores.Length; i++) leaderboard["other" + i] = otherScores[i];
        }
    }
}
