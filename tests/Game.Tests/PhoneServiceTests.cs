/*
 * Checks what the game sends to phone-side services: the analytics call made when a booster is
 * enhanced, the ad flags and ad event that follow scene loads and game starts, and the times at
 * which local notifications are set. Each test starts a fresh game and reads what it prints
 * through TestGame.Output, or reads static state on the services.
 */
using System;
using System.Linq;
using net.fendenor.mobile.evliya;
using Xunit;

public class PhoneServiceTests {
    [Fact]
    public void AnalyticsEventsReachTheJavaSideWithTheirData() {
        TestGame.Start();
        Game.Run("call MenuTabBar.MenuTabButtonPressed BoostersTabButton");
        // Only the enhance press is captured, so the assertions see just the output of that one
        // call.
        string output = TestGame.Output(() => Game.Run("call MagnetBoosterView.EnhanceBoosterPressed MagnetEnhanceButton"));
        // The st2 value is left open between the two Contains checks, so only the fields around it
        // are fixed.
        Assert.Contains("com.kontagent.Kontagent.customEvent(\"Spending\", {l=2, st1=MAGNET, st2=", output);
        Assert.Contains("st3=1, v=1000})", output);
    }

    [Fact]
    public void InterstitialsAreAllowedOnlyWhileTheMenuSceneIsLoadedAndAdXHearsTheSecondStart() {
        TestGame.Start();
        // Loading the menu scene is what turns both ad flags on.
        Game.Run("call LoadSceneSignal.Dispatch MenuScene null null");
        Assert.True(AdmobService.shouldDisplayAd);
        Assert.True(ChartboostService.shouldDisplayAd);

        string output = TestGame.Output(() => {
            // A start leaves the menu, and the flag drops at once, before any other scene is
            // loaded.
            Game.Run("call StartButton.StartButtonPressed");
            Assert.False(AdmobService.shouldDisplayAd);
            Game.Run("call LoadSceneSignal.Dispatch MenuScene null null");
            Game.Run("call StartButton.StartButtonPressed");
        });
        Assert.False(AdmobService.shouldDisplayAd);
        Assert.False(ChartboostService.shouldDisplayAd);
        // Two starts are made inside the captured block, yet exactly one line may carry the
        // second-start event, so it fires once and not on every later start.
        Assert.Single(output.Split('\n'), l => l.Contains("[adx] event 2ndGameStart"));
    }

    [Fact]
    public void NotificationsAreScheduledOutsideTheNightAndTheBonusAt1730() {
        TestGame.Start();
        // Five notifications are pending in ID order, and the last one is the daily bonus at
        // 17:30.
        Assert.Equal(new[] { 2001, 2002, 2003, 2004, 2005 }, ELANManager.pending.Select(n => n.ID));
        Assert.All(ELANManager.pending, n => Assert.InRange(n.fireDate.TimeOfDay, TimeSpan.FromHours(10), TimeSpan.FromHours(22)));
        Assert.Equal("17:30", ELANManager.pending.Last().fireDate.ToString("HH:mm"));

        // A time late at night moves to 10:00 the next day: 23:40:15 becomes 10:00.
        Assert.Equal(new DateTime(2026, 12, 15, 10, 0, 0), LocalNotificationManager.ManageNotificationTime(new DateTime(2026, 12, 14, 23, 40, 15)));
        // An early-morning time moves forward to 10:00 the same day: 03:00 becomes 10:00.
        Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), LocalNotificationManager.ManageNotificationTime(new DateTime(2026, 12, 14, 3, 0, 0)));
        // A time inside the allowed window is kept as it is, seconds included.
        Assert.Equal(new DateTime(2026, 12, 14, 15, 5, 0), LocalNotificationManager.ManageNotificationTime(new DateTime(2026, 12, 14, 15, 5, 0)));
        // The bonus is set for 17:30 the day after the given time: 18:45 leads to 17:30 the next
        // day.
        Assert.Equal(new DateTime(2026, 12, 15, 17, 30, 0), LocalNotificationManager.GetDailyBonusNotificationTime(new DateTime(2026, 12, 14, 18, 45, 0)));
    }
}
