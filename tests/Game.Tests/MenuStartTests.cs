/*
 * Checks the first launch from the menu root and what a second launch reads back: the frame rate,
 * three timed and three untimed active missions, five scheduled notifications, and the
 * CelebiData.dat save written on Game.Stop. The last test builds an AchievementManager from an
 * empty list and expects no active missions.
 */
using System.IO;
using System.Linq;
using net.fendenor.mobile.evliya;
using UnityEngine;
using Xunit;

public class MenuStartTests {
    [Fact]
    public void MenuRootStartsTheAppAndASecondLaunchKeepsTheActiveMissions() {
        string dir = TestGame.Start();

        Assert.Equal(60, Application.targetFrameRate);
        AchievementManager achievements = SharedContext.achievementManager;
        Assert.Equal(3, achievements.activeTimedAchievements.Count);
        Assert.Equal(3, achievements.activeUntimedAchievements.Count);
        Assert.All(achievements.activeTimedAchievements, a => Assert.True(a.isTimed));
        Assert.Equal(5, ELANManager.pending.Count);
        var timed = achievements.activeTimedAchievements.Select(a => a.ID).ToList();
        var untimed = achievements.activeUntimedAchievements.Select(a => a.ID).ToList();
        // Stopping writes the save; after the restart the same mission IDs must come back in the
        // same order.
        Game.Stop();
        Assert.True(File.Exists(Path.Combine(dir, "CelebiData.dat")));

        TestGame.Restart();
        Game.Start();
        Assert.Equal(timed, SharedContext.achievementManager.activeTimedAchievements.Select(a => a.ID));
        Assert.Equal(untimed, SharedContext.achievementManager.activeUntimedAchievements.Select(a => a.ID));
    }

    [Fact]
    public void AManagerGivenItsTimedMissionsHasNoUntimedOnes() {
        var missions = new AchievementManager(new System.Collections.Generic.List<Achievement>());
        Assert.Empty(missions.allActiveAchievements);
        // With no untimed missions at all, they count as completed.
        Assert.True(missions.AreUntimedAchievementsCompleted());
    }
}
