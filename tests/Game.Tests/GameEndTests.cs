/*
 * Drives a running game through its endings and interruptions by sending host commands through
 * Game.Run, then checks state through TestGame helpers, the shared context and scene objects found
 * by name. Each test starts from TestGame.RunningGame or TestGame.Start and acts with call, key
 * and frames commands. It then asserts after a set number of frames, so those frame counts are
 * part of what is checked. Die and Complete are shared shortcuts: one drops the hero onto the fall
 * trigger, the other finishes a mission at once by reflection.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using net.fendenor.mobile.evliya;
using UnityEngine;
using Xunit;

public class GameEndTests {
    /// <summary>
    /// These forward to TestGame on every read, so a test sees the current hero, progress data and
    /// state after each Game.Run rather than values captured once.
    /// </summary>
    static Hero hero { get { return TestGame.hero; } }
    static GameProgressData progress { get { return TestGame.Bound<GameProgressData>(); } }
    static State.StateType HeroState { get { return TestGame.HeroState; } }
    static string RunningGame(int frames = 60) { return TestGame.RunningGame(frames); }

    /// <summary>The hero drops onto the fall trigger; the death clip ends a second later.</summary>
    static void Die() {
        // Only y is set, to -3, and x is kept, so the hero falls where he already is; the 90
        // frames then cover the fall and the death clip.
        hero.transform.position = new Vector3(hero.transform.position.x, -3, 0);
        Game.Run("frames 90");
    }

    static void Complete(Achievement mission) {
        // Invokes the non-public IncreaseCount with the mission's whole targetCount, so one call
        // reaches the target without playing; this depends on that method keeping its name and
        // signature.
        typeof(Achievement).GetMethod("IncreaseCount", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(mission, new object[] { mission.targetCount });
    }

    [Fact]
    public void PauseStopsAndSavesTheRunAndResumeGoesOnAfterTheCountdown() {
        // RunningGame returns the save directory, where pausing must have written StateInfo.dat.
        string dir = RunningGame(120);
        Game.Run("call ScoreBar.PauseButtonPressed");
        Assert.Equal(0, Time.timeScale);
        Assert.True(TestGame.Named("PauseView").activeSelf);
        Assert.False(TestGame.Named("ControlButtons").activeSelf);
        Assert.True(File.Exists(Path.Combine(dir, "StateInfo.dat")));
        float x = hero.transform.position.x;

        Game.Run("call PauseView.ResumeButtonPressed");
        // After resuming, the hero has not moved after 170 frames, and time runs again by frame
        // 190, so the countdown ends between the two checks; 30 more frames must then carry him
        // more than 2 units on.
        Game.Run("frames 170");
        Assert.Equal(x, hero.transform.position.x);
        Game.Run("frames 20");
        Assert.Equal(1, Time.timeScale);
        Assert.True(TestGame.Named("ControlButtons").activeSelf);
        Game.Run("frames 30");
        Assert.True(hero.transform.position.x > x + 2);
    }

    [Fact]
    public void EscapePausesThenAsksAndQuitsToTheMenu() {
        RunningGame();
        // The first Escape pauses. The second, while paused, opens the quit popup, which needs one
        // frame before its red button can be called.
        Game.Run("key Escape");
        Assert.True(progress.isGamePaused);
        Game.Run("key Escape");
        Game.Run("frames 1");
        string output = TestGame.Output(() => Game.Run("call GenericPopup(Clone).RedButtonPressed"));
        Assert.Equal("MenuScene", UnityHost.loadedScene);
        Assert.Contains("st1=Quit", output);
    }

    [Fact]
    public void ARevivePaidInPotionsPutsTheHeroBackRunning() {
        RunningGame();
        int potions = SharedContext.playerModel.GetPotionAmount();
        int used = 0;
        // Sums the amounts the signal reports, so the test checks both the stored potions and that
        // the signal reports exactly one.
        TestGame.Bound<PotionUsedSignal>().AddListener(n => used += n);
        Die();
        Assert.Equal(State.StateType.DIE, HeroState);
        Assert.True(TestGame.Named("DeathPopup").activeSelf);

        // One potion pays the revive: the hero has 5 lives, runs again, gets an ImmortalGround
        // clone, and must then cover more than 5 units in 60 frames.
        Game.Run("call DeathPopup.ContinueButtonPressed");
        Assert.Equal(potions - 1, SharedContext.playerModel.GetPotionAmount());
        Assert.Equal(1, used);
        Assert.Equal(State.StateType.RUN, HeroState);
        Assert.Equal(5, hero.currentLife);
        Assert.NotNull(TestGame.Named("ImmortalGround(Clone)"));
        float x = hero.transform.position.x;
        Game.Run("frames 60");
        Assert.True(hero.transform.position.x > x + 5);
    }

    [Fact]
    public void ADeathWithNothingToPayRollsThenEndsTheRunAndPaysTheGifts() {
        RunningGame();
        // With no potions, no gold and the connection flag off, no revive can be paid, so no
        // DeathPopup is shown and the hero rolls instead.
        SharedContext.playerModel.DecreasePotion(SharedContext.playerModel.GetPotionAmount());
        SharedContext.playerModel.DecreaseGold(SharedContext.playerModel.GetGoldAmount());
        InternetConnectionUtil.isInternetConnectionEnabled = false;
        // The first untimed mission is completed before the death so that the end of the run shows
        // it in CompletedAchievementsPopup and pays its rewards.
        Achievement mission = SharedContext.achievementManager.activeUntimedAchievements[0];
        Complete(mission);

        Die();
        Assert.False(TestGame.Named("DeathPopup").activeSelf);
        Assert.Equal(State.StateType.ROLL, HeroState);
        Game.Run("frames 400");
        Assert.True(TestGame.Named("CompletedAchievementsPopup").activeSelf);

        Game.Run("call CompletedAchievementsPopup.CloseButtonPressed");
        Game.Run("frames 60");
        // Gold and potions were zeroed above, so after the popup closes each balance equals that
        // mission's reward exactly.
        Assert.Equal(mission.goldReward, SharedContext.playerModel.GetGoldAmount());
        Assert.Equal(mission.lifeWaterReward, SharedContext.playerModel.GetPotionAmount());
        Assert.True(TestGame.Named("GameEndPopup").activeSelf);

        Game.Run("call GameEndPopup.RestartButtonPressed");
        Assert.Equal("GameScene", UnityHost.loadedScene);
        Game.Run("frames 60");
        Assert.Equal(State.StateType.RUN, HeroState);
    }

    [Fact]
    public void ANewHighScoreIsKeptAndShownInTheMenu() {
        RunningGame(300);
        InternetConnectionUtil.isInternetConnectionEnabled = false;
        SharedContext.playerModel.DecreasePotion(SharedContext.playerModel.GetPotionAmount());
        SharedContext.playerModel.DecreaseGold(SharedContext.playerModel.GetGoldAmount());
        // Payment means and active boosters are all removed, so the death goes straight to
        // GameEndPopup with this run's score as the stored high score.
        hero.boosters.activeBoosters.Clear();
        Die();
        int score = progress.currentScore;
        Assert.True(TestGame.Named("GameEndPopup").activeSelf);
        Assert.True(TestGame.Named("NewRecord").activeSelf);
        Assert.Equal(score, SharedContext.playerModel.GetHighScore());

        Game.Run("call GameEndPopup.MenuButtonPressed");
        Game.Run("frames 2");
        // The menu's offline view shows the score formatted with N0, using the current culture's
        // group separators.
        Assert.Equal(score.ToString("N0"), TestGame.Named<LeadershipView>("OfflineScoreView").score.text);
    }

    [Fact]
    public void AHandOffStartRestoresTheSavedRun() {
        string dir = RunningGame(300);
        Game.Run("call ScoreBar.PauseButtonPressed");
        int meters = progress.metersRun, score = progress.currentScore;
        // Quitting from pause through the popup leaves the saved run on disk; the continuation
        // call that follows must bring back its meters and score.
        Game.Run("call PauseView.QuitButtonPressed");
        Game.Run("frames 1");
        Game.Run("call GenericPopup(Clone).RedButtonPressed");
        Game.Run("frames 2");

        Game.Run("call HandoffServiceListener.OnContinuationFromState x");
        Game.Run("frames 2");
        Assert.Equal(meters, progress.metersRun);
        Assert.Equal(score, progress.currentScore);

        // A save that cannot be read restores nothing, and the game runs.
        Game.Run("call LoadSceneSignal.Dispatch MenuScene null null");
        Game.Run("frames 2");
        // Overwrites the save with text that is not a saved run, so the next continuation has
        // nothing it can read.
        File.WriteAllText(Path.Combine(dir, "StateInfo.dat"), "not a saved run");
        string output = TestGame.Output(() => Game.Run("call HandoffServiceListener.OnContinuationFromState x"));
        Game.Run("frames 60");
        Assert.DoesNotContain("NullReferenceException", output);
        Assert.Equal(State.StateType.RUN, HeroState);
    }

    [Fact]
    public void TheFirstStartGoesThroughTheTutorialStepsIntoTheGame() {
        TestGame.Start();
        // Nobody makes the steps' moves here, so the hero is revived whenever he falls.
        string output = TestGame.Output(() => {
            Game.Run("call StartButton.StartButtonPressed");
            // The loop stops once the scene is no longer TutorialScene, or after 60 rounds of 60
            // frames.
            for (int i = 0; i < 60 && UnityHost.loadedScene == "TutorialScene"; i++) {
                Game.Run("frames 60");
                if (TestGame.Named("DeathPopup")?.activeSelf == true) Game.Run("call DeathPopup.ContinueButtonPressed");
            }
            Game.Run("frames 2");
        });
        // Keeps the text after ": " on each line containing "Tutorial step", so a line "Tutorial
        // step: Jump" gives Jump; the steps are compared in order.
        string[] steps = output.Split('\n').Where(l => l.Contains("Tutorial step")).Select(l => l.Split(": ")[1].Trim()).ToArray();
        Assert.Equal(new[] { "Jump", "DoubleJump", "SwipeDown", "SwipeRight", "KillEnemy" }, steps);
        Assert.Equal("GameScene", UnityHost.loadedScene);
        Assert.Contains("st3=Tutorial", output);
    }

    [Fact]
    public void TheConnectionCheckPingsThisMachine() {
        RunningGame(2);
        InternetConnectionUtil.isInternetConnectionEnabled = false;
        InternetConnectionUtil.CheckInternetConnection();
        // Each round sleeps 10 ms and runs one frame, at most 60 rounds, so the check's result can
        // arrive over time rather than at once.
        for (int i = 0; i < 60 && !InternetConnectionUtil.isInternetConnectionEnabled; i++) {
            System.Threading.Thread.Sleep(10);
            Game.Run("frames 1");
        }
        Assert.Equal("127.0.0.1", InternetConnectionUtil.pingAddress);
        Assert.True(InternetConnectionUtil.isInternetConnectionEnabled);
    }
}
