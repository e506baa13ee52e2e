/*
 * Checks the menu scene after TestGame.Start: tabs, purchases through the store, booster and
 * character upgrades paid in gold or potions, the objectives panel, settings, the daily bonus, the
 * back key and localization. Buttons are pressed by calling their handlers with Game.Run, some
 * with the pressed button's name as argument. Results are read from PlayerModel, data service keys
 * and named views. Some tests restart the host with TestGame.Restart and Game.Start to check what
 * a second launch reads back from storage.
 */
using System;
using System.Linq;
using net.fendenor.mobile.evliya;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuScreenTests {
    static PlayerModel Player { get { return SharedContext.playerModel; } }

    [Fact]
    public void ATabShowsItsPanelAloneWithItsHeaderAndTheImprovableCount() {
        TestGame.Start();
        // The button's name picks the tab; only its panel stays active and the header reads
        // Missions.
        Game.Run("call MenuTabBar.MenuTabButtonPressed ObjectivesTabButton");

        Assert.True(TestGame.Named("ObjectivesPanel").activeSelf);
        Assert.False(TestGame.Named("LeadershipPanel").activeSelf);
        Assert.False(TestGame.Named("BoostersPanel").activeSelf);
        Assert.Equal("Missions", TestGame.Named<MenuTabBar>("MenuTabBar").tabHeader.text);
        // 1000 gold pays the first level of the two cheapest boosters, and no character upgrade.
        Text boosterCount = TestGame.Named<TabBarButton>("BoostersTabButton").countText;
        Assert.Equal("2", boosterCount.text);
        // A tab's count shows through its parent object being active; the character tab's stays
        // hidden because no upgrade can be paid.
        Assert.True(boosterCount.transform.parent.gameObject.activeSelf);
        Assert.False(TestGame.Named<TabBarButton>("CharacterTabButton").countText.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void AShopPurchaseIsRefusedUnpaidAndCreditsOnlyWhenTheStoreCompletesIt() {
        TestGame.Start();
        bool failed = false, succeeded = false;
        // The purchase signals are taken straight from the injection binder of the first context
        // started.
        var binder = ((strange.extensions.context.impl.MVCSContext)strange.extensions.context.impl.Context.firstContext).injectionBinder;
        binder.GetInstance<InAppPurchaseFailedSignal>().AddListener(() => failed = true);
        binder.GetInstance<InAppPurchaseSucceededSignal>().AddListener(t => succeeded = t == InAppPurchaseItemType.Gold);
        Game.Run("call ResourcesView.BuyGoldButtonPressed");
        Assert.True(TestGame.Named("GoldPurchaseView").activeSelf);

        // With no approved purchase the Chip002 buy fails and gold stays at the starting 1000.
        Game.Run("call GoldPurchaseView.BuyButtonPressed Chip002");
        Assert.True(failed);
        Assert.Equal(1000, Player.GetGoldAmount());

        // Approval covers only the next purchase: Chip002 adds 5000, taking gold from 1000 to
        // 6000, shown as 6,000 with a group separator.
        Unibiller.ApproveNextPurchaseForTest("receipt");
        Game.Run("call GoldPurchaseView.BuyButtonPressed Chip002");
        Assert.True(succeeded);
        Assert.Equal(6000, Player.GetGoldAmount());
        Assert.Equal("6,000", TestGame.Named<Resource>("Gold Resource").text.text);

        // A second purchase while the counter still flashes for the first.
        Unibiller.ApproveNextPurchaseForTest("receipt");
        Game.Run("call GoldPurchaseView.BuyButtonPressed Chip002");
        // The counter must show the final total at once, although the first purchase's flash has
        // not ended.
        Assert.Equal("11,000", TestGame.Named<Resource>("Gold Resource").text.text);
    }

    [Fact]
    public void ABoosterUpgradePaysItsPriceAndOpensTheShopWhenThePlayerCannotPay() {
        TestGame.Start();
        Game.Run("call MenuTabBar.MenuTabButtonPressed BoostersTabButton");
        Booster magnet = TestGame.Named<BoosterView>("MagnetBoosterView").booster;
        // The first Magnet upgrade costs all 1000 gold and raises it to level 2, stored under
        // boosterLevels_dsk; the second cannot be paid, so level and gold stay as they are and the
        // gold shop opens.
        Game.Run("call MagnetBoosterView.EnhanceBoosterPressed MagnetEnhanceButton");
        Assert.Equal(2, magnet.level);
        Assert.Equal(0, Player.GetGoldAmount());
        Assert.Equal(2, ((System.Collections.Generic.Dictionary<string, int>)SharedContext.dataService.GetValue("boosterLevels_dsk"))["Magnet"]);

        Game.Run("call MagnetBoosterView.EnhanceBoosterPressed MagnetEnhanceButton");
        Assert.Equal(2, magnet.level);
        Assert.Equal(0, Player.GetGoldAmount());
        Assert.True(TestGame.Named("GoldPurchaseView").activeSelf);
    }

    [Fact]
    public void CharacterImprovementPaysGoldThenPotionsAndStopsAtTheCap() {
        TestGame.Start();
        Game.Run("call MenuTabBar.MenuTabButtonPressed CharacterTabButton");
        GameCharacter.Feature life = SharedContext.characterManager.currentCharacter.life;
        // With 1000 gold the first life upgrade is refused and opens the gold shop.
        Game.Run("call LifeImprovement.EnhancePressed");
        Assert.Equal(0, life.level);
        Assert.True(TestGame.Named("GoldPurchaseView").activeSelf);

        // 21000 gold pays two levels and leaves 1000. The third level is paid in potions, leaving
        // 5, and gives a life value of 8 and a disabled button. A fourth press at the cap changes
        // nothing.
        Player.IncreaseGold(20000);
        Game.Run("call LifeImprovement.EnhancePressed");
        Game.Run("call LifeImprovement.EnhancePressed");
        Assert.Equal(2, life.level);
        Assert.Equal(1000, Player.GetGoldAmount());
        Game.Run("call LifeImprovement.EnhancePressed");
        Assert.Equal(3, life.level);
        Assert.Equal(5, Player.GetPotionAmount());
        Assert.Equal(8, life.currentValue);
        Assert.False(TestGame.Named<CharacterImprovementView>("LifeImprovement").enhanceButton.interactable);

        Game.Run("call LifeImprovement.EnhancePressed");
        Assert.Equal(3, life.level);
        Assert.Equal(5, Player.GetPotionAmount());
        Assert.NotNull(SharedContext.dataService.GetValue("characterList_dsk"));
    }

    [Fact]
    public void ObjectivesListTheActiveMissionsAndTheTimeLeft() {
        TestGame.Start();
        Game.Run("call MenuTabBar.MenuTabButtonPressed ObjectivesTabButton");
        AchievementManager missions = SharedContext.achievementManager;
        for (int i = 0; i < 3; i++) {
            // Each of the three timed and three untimed objective views shows its mission's
            // description; the time left must be hh:mm:ss with 03 or 04 hours.
            Assert.Equal(missions.activeTimedAchievements[i].description, TestGame.Named<Objective>("TimedObjective" + (i + 1)).description.text);
            Assert.Equal(missions.activeUntimedAchievements[i].description, TestGame.Named<Objective>("UntimedObjective" + (i + 1)).description.text);
        }
        Assert.Matches(@"^0[34]:\d\d:\d\d$", TestGame.Named<ObjectivesPanel>("ObjectivesPanel").remainingTimeText.text);
        // A mission of an unknown group gets the fallback icon.
        Assert.NotNull(SharedContext.objectiveIconLoader.GetAchievementIcon(Achievement.Group.UNKNOWN));
    }

    [Fact]
    public void SettingsTogglesAreStoredAndNotificationsAreCancelledOrScheduled() {
        TestGame.Start();
        Game.Run("call MenuTabBar.MenuTabButtonPressed SettingsTabButton");
        // Each settings handler gets the toggled button's name; turning music off is stored as
        // music_active false.
        Game.Run("call SettingsPanel.MusicButtonPressed MusicButton");
        Assert.False(UISoundManager.canPlayMusic);
        Assert.Equal(false, SharedContext.dataService.GetValue("music_active"));

        // The first notification press cancels every pending notification; the second schedules
        // them again, 5 in all, as many as at start.
        Game.Run("call SettingsPanel.NotificationButtonPressed NotificationButton");
        Assert.Empty(ELANManager.pending);
        Game.Run("call SettingsPanel.NotificationButtonPressed NotificationButton");
        Assert.Equal(5, ELANManager.pending.Count);

        Game.Run("call SettingsPanel.ToggleControlButtonsPressed");
        Assert.Equal(false, SharedContext.dataService.GetValue("game_control_arrows_on_left"));
    }

    [Fact]
    public void TheDailyBonusIsGrantedOnceUntilTheNextBonusTime() {
        TestGame.Start();
        // The first start grants the bonus and stores its take date, so a restart right after
        // shows no bonus.
        Assert.NotNull(TestGame.Named("DailyBonus(Clone)"));
        Assert.NotNull(SharedContext.dataService.GetValue("bonusTakeDate_dsk"));
        Game.Stop();

        TestGame.Restart();
        Game.Start();
        Assert.Null(TestGame.Named("DailyBonus(Clone)"));

        var manager = TestGame.Named<DailyBonusManager>("DailyBonusManager");
        // From one take time, the notification time 23 hours later is not yet enough for a new
        // bonus, while the one 24 hours later is.
        DateTime taken = new DateTime(2026, 12, 14, 18, 0, 0);
        Assert.False(manager.CanHaveDailyBonus(taken, LocalNotificationManager.GetDailyBonusNotificationTime(taken.AddHours(23))));
        Assert.True(manager.CanHaveDailyBonus(taken, LocalNotificationManager.GetDailyBonusNotificationTime(taken.AddHours(24))));
    }

    [Fact]
    public void TheBackKeyClosesAShopElseAsksAndQuits() {
        TestGame.Start();
        Game.Run("call ResourcesView.BuyPotionButtonPressed");
        // With the potion shop open, Escape only closes it and opens no popup; the next Escape,
        // with nothing open, asks to quit, and the red button requests the app to quit.
        Game.Run("key Escape");
        Assert.False(TestGame.Named("PotionPurchaseView").activeSelf);
        Assert.Null(TestGame.Named("GenericPopup(Clone)"));

        Game.Run("key Escape");
        Game.Run("frames 1");
        Assert.Equal("Do you want to quit the game?", TestGame.Named<GenericPopup>("GenericPopup(Clone)").mainText.text);
        Game.Run("call GenericPopup(Clone).RedButtonPressed");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TextsAreLocalizedInTheSystemLanguage() {
        TestGame.Start();
        Assert.Equal("Start", TestGame.Named<Text>("StartText").text);

        TestGame.Restart();
        // The language is read when the game starts, so it is set between Restart and Start.
        Application.systemLanguage = SystemLanguage.Turkish;
        Game.Start();
        Assert.Equal("Başla", TestGame.Named<Text>("StartText").text);

        // Entries inside a block comment are not loaded.
        UnityHost.RegisterAsset("Localizables.Commented", () => new TextAsset("/*\n\"GO\" = \"Old\";\n\"GO\" = \"Older\";\n*/\n\"GO\" = \"Go\";\n"));
        // A fresh manager loads the registered asset by name; the two entries inside the block
        // comment are skipped, so GO gives Go although it is defined three times.
        var localization = new net.fendenor.mobile.localization.LocalizationManager();
        localization.LoadLocalizationFile("Localizables.Commented");
        Assert.Equal("Go", localization.GetLocalizedString("GO"));
    }
}
