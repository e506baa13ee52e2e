/*
 * Checks the social panels through Facebook and Google Play Games. The sign-in helpers set who is
 * signed in, and the panel or connect signal is then driven through Game.Run. Asserts check the
 * popups, the leaderboard rows, scores moving both ways, the invite dialog and the saved connected
 * flag. Several tests stop the game and start it again on the same data folder to check that the
 * connection is made again without any prompt.
 */
using System.Linq;
using Facebook;
using GooglePlayGames;
using net.fendenor.mobile.evliya;
using UnityEngine.UI;
using Xunit;

public class SocialTests {
    /// <summary>
    /// Builds a user with an empty last name, so the shown names are just first names.
    /// </summary>
    static FBUser User(string id, string name, int score) { return new FBUser { id = id, firstName = name, lastName = "", score = score }; }

    [Fact]
    public void FacebookConnectWithNobodySignedInEndsInTheErrorPopup() {
        TestGame.Start();
        // Nobody is signed in, so the connect attempt must fail.
        Game.Run("call LeadershipPanel.FacebookConnectPressed");
        Game.Run("frames 40");
        Assert.Equal("Could not connect to Facebook.", TestGame.Named<GenericPopup>("GenericPopup(Clone)").mainText.text);
        // The loading widget is hidden once the attempt fails, and the offline score view stays.
        Assert.False(TestGame.Named("LoadingWidget(Clone)").activeSelf);
        Assert.NotNull(TestGame.Named("OfflineScoreView"));
    }

    [Fact]
    public void FacebookConnectListsThePlayersByScoreAndTheNextStartConnectsSilently() {
        TestGame.Start();
        FB.SignInForTest(User("me", "Evliya", 500), User("f1", "Ayse", 900), User("f2", "Can", 200));
        Game.Run("call LeadershipPanel.FacebookConnectPressed");
        Game.Run("frames 2");

        // Only rows whose player name is shown are counted, so any row without one is left out.
        string[] names = TestGame.Named<ScrollViewContent>("ScrollViewContent").transforms
            .Select(t => t.GetComponent<LeadershipView>()).Where(v => v != null && v.playerName.gameObject.activeSelf)
            .Select(v => v.ranking.text + " " + v.playerName.text.Trim() + " " + v.score.text).ToArray();
        // Rows are ranked by score from high to low, whatever order the users were given in.
        Assert.Equal(new[] { "1 Ayse 900", "2 Evliya 500", "3 Can 200" }, names);
        Assert.Null(TestGame.Named("OfflineScoreView"));
        Assert.NotNull(TestGame.Named<Image>("Picture").sprite);
        Game.Stop();

        // Restart keeps the data folder, so this works like a second launch of the app.
        TestGame.Restart();
        Game.Start();
        // The second launch connects with no prompt: the offline view and error popup are absent.
        Assert.Null(TestGame.Named("OfflineScoreView"));
        Assert.Null(TestGame.Named("GenericPopup(Clone)"));
    }

    [Fact]
    public void ScoresAreSynchronisedBetweenThePlayerAndTheService() {
        TestGame.Start();
        FB.SignInForTest(User("me", "Evliya", 500));
        Game.Run("call LeadershipPanel.FacebookConnectPressed");
        // The player's high score is taken from the score the service holds.
        Assert.Equal(500, SharedContext.playerModel.GetHighScore());

        SharedContext.playerModel.SetLastScore(800);
        // A new last score of 800 is pushed to the service's player list and to the published
        // scores.
        SharedContext.socialServiceManager.CheckFacebookConnection();
        Assert.Equal(800, SharedContext.facebookService.players.Single().score);
        int published = 0;
        FB.GetScores((users, error) => published = users.Single().score);
        Assert.Equal(800, published);
    }

    [Fact]
    public void FacebookInviteGoesToTheAppRequestDialog() {
        TestGame.Start();
        FB.SignInForTest(User("me", "Evliya", 0));
        Game.Run("call LeadershipPanel.FacebookConnectPressed");
        // The last row in the list is the invite cell.
        LeadershipView inviteCell = TestGame.Named<ScrollViewContent>("ScrollViewContent").transforms.Last().GetComponent<LeadershipView>();
        string output = TestGame.Output(() => inviteCell.InviteButtonPressed());
        // Carriage returns are stripped so the check does not depend on the platform's line
        // endings.
        Assert.Contains("[facebook] app request 'Run with me': Come and run with me!\n", output.Replace("\r", ""));
    }

    [Fact]
    public void AGooglePlaySessionOpenBeforeTheServiceStartsIsConnected() {
        TestGame.Start();
        // The session is authenticated before the connect signal is sent, so the service finds it
        // already open.
        PlayGamesPlatform.SignInForTest("g1", "Evliya");
        PlayGamesPlatform.Authenticate(error => { });
        Game.Run("call GooglePlusConnectSignal.Dispatch");
        Assert.Equal(true, SharedContext.dataService.GetValue("connectedGooglePlay_dsk"));
    }

    [Fact]
    public void GooglePlayConnectsShowsTheRankAndReconnectsSilentlyNextStart() {
        TestGame.Start();
        SharedContext.playerModel.SetLastScore(500);
        PlayGamesPlatform.SignInForTest("g1", "Evliya", 900, 100);
        FB.SignInForTest(User("me", "Evliya", 500));
        Game.Run("call LeadershipPanel.FacebookConnectPressed");
        Game.Run("frames 2");
        Game.Run("call GooglePlayButton.GooglePlayConnectPressed");

        // The rank shown comes from the service data set for this user.
        Assert.Equal("2", TestGame.Named<GooglePlayButton>("GooglePlayButton(Clone)").rankingText.text);
        Assert.Equal(true, SharedContext.dataService.GetValue("connectedGooglePlay_dsk"));
        Game.Stop();

        TestGame.Restart();
        Game.Start();
        // After the relaunch the session is authenticated again, and the rank is visible with no
        // button press.
        Assert.True(PlayGamesPlatform.IsAuthenticated);
        Assert.True(TestGame.Named<GooglePlayButton>("GooglePlayButton(Clone)").rankingText.gameObject.activeSelf);
    }
}
