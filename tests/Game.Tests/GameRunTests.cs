/*
 * Starts games from the menu and checks the running game: the scene load, the hero's state,
 * distance and score, level slices and the change a bonus slice brings, and a second game begun
 * after going back to the menu. StartGame sets the tutorial flag before pressing start, so the
 * press leads into GameScene, and it returns the output logged during the start. The SizedBucket
 * test needs no game.
 */
using System.Linq;
using System.Reflection;
using net.fendenor.mobile.evliya;
using UnityEngine;
using Xunit;

public class GameRunTests {
    /// <summary>A start after the first, whose tutorial is already shown, into a running game.</summary>
    static string StartGame(int frames) {
        // Without this flag the start button leads into the tutorial, as the tutorial test in
        // GameEndTests shows.
        SharedContext.dataService.SetValue("didShowTutorial", true);
        return TestGame.Output(() => {
            Game.Run("call StartButton.StartButtonPressed");
            Game.Run("frames " + frames);
        });
    }


    [Fact]
    public void StartButtonLoadsTheGameAndTheHeroRuns() {
        TestGame.Start();
        string output = StartGame(60);

        Assert.Equal("GameScene", UnityHost.loadedScene);
        GameProgressData progress = TestGame.Bound<GameProgressData>();
        Assert.True(progress.didGameStart);
        Assert.Equal(State.StateType.RUN, TestGame.Bound<IStateController>().currentState.type);
        Assert.Contains("customEvent(\"GameStart\"", output);
        int meters = progress.metersRun, score = progress.currentScore;
        Game.Run("frames 60");
        // 60 more frames must add between 5 and 7 meters; a range is checked rather than an exact
        // value.
        Assert.InRange(progress.metersRun - meters, 5, 7);
        Assert.True(progress.currentScore > score);
    }

    [Fact]
    public void ASizedBucketKeepsItsNewestItems() {
        // A bucket of size 1 keeps only 2 after 1 and 2 are added; one of size 3 keeps 2, 3, 4
        // after 1 to 4, so the oldest item goes first and the order of the rest is kept.
        var one = new SizedBucket<int>(1);
        one.Add(1);
        one.Add(2);
        Assert.Equal(new[] { 2 }, one);
        var three = new SizedBucket<int>(3);
        for (int i = 1; i <= 4; i++) three.Add(i);
        Assert.Equal(new[] { 2, 3, 4 }, three);
    }

    [Fact]
    public void SlicesFollowTheCameraAndTheBonusSliceChangesTheLevel() {
        TestGame.Start();
        StartGame(240);
        GameProgressData progress = TestGame.Bound<GameProgressData>();
        Transform slices = TestGame.Named("LevelSlices").transform;
        Assert.Contains(slices.GetComponentsInChildren<LevelSlice>(), s => s.ID > 0);

        // After 720 frames in all, a bonus slice must be among the slices, with the level at
        // SUNSET, difficulty 1, player speed 6.5 and the sunset assets loaded.
        Game.Run("frames 480");
        Assert.Contains(slices.GetComponentsInChildren<LevelSlice>(), s => s.level == Level.BONUS);
        Assert.Equal(TimeZone.SUNSET, progress.timeZone);
        Assert.Equal(1, TestGame.Bound<LevelSliceManager>().currentDifficulty);
        Assert.Equal(6.5f, progress.playerSpeed);
        Assert.NotNull(TestGame.Named("Sunset Assets(Clone)"));
    }

    [Fact]
    public void ASecondGameAfterTheMenuRunsAndItsMissionsReachThePlayer() {
        TestGame.Start();
        StartGame(60);
        // Goes back to the menu through the scene signal with two null arguments, then gives the
        // load 5 frames before the second start.
        Game.Run("call LoadSceneSignal.Dispatch MenuScene null null");
        Game.Run("frames 5");
        Assert.Equal("MenuScene", UnityHost.loadedScene);
        StartGame(60);

        Assert.Equal(State.StateType.RUN, TestGame.Bound<IStateController>().currentState.type);
        Achievement mission = SharedContext.achievementManager.activeUntimedAchievements[0];
        // Completing the mission during the second game must reach both this game's progress data
        // and the player's stored list.
        typeof(Achievement).GetMethod("IncreaseCount", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(mission, new object[] { mission.targetCount });
        Assert.Contains(mission, TestGame.Bound<GameProgressData>().completedAchievements);
        Assert.Contains(mission.ID, SharedContext.playerModel.completedUntimedAchievements);
    }
}
