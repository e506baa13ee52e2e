/*
 * Checks the mechanics of a running GameScene. It covers the hero's moves from InputManager calls,
 * damage from obstacles, enemies and falls, pooled objects going back to their pools, crows and
 * their warnings, clouds, and quality lowering on a slow frame rate. RunningGame starts the game
 * first and only then subscribes to PlayerDidPerformActionSignal, so actions are gathered from
 * that point on. Tests assert on the hero's state, position and lives after set frame counts.
 * Several take objects straight from pools and place them relative to the hero to set up a
 * meeting.
 */
using System.Collections.Generic;
using System.Linq;
using net.fendenor.mobile.evliya;
using UnityEngine;
using Xunit;

public class GameWorldTests {
    static State.StateType HeroState { get { return TestGame.HeroState; } }
    static Hero hero { get { return TestGame.hero; } }

    /// <summary>A running game, its hero on the ground; the actions it reports are gathered.</summary>
    static List<Achievement.Action> RunningGame(int frames = 60) {
        TestGame.RunningGame(frames);
        var actions = new List<Achievement.Action>();
        // The target argument is dropped; only the kind of each action is kept, in the order
        // reported.
        TestGame.Bound<PlayerDidPerformActionSignal>().AddListener((action, target) => actions.Add(action));
        return actions;
    }

    [Fact]
    public void UpJumpsFallsAndLandsRunning() {
        List<Achievement.Action> actions = RunningGame();
        Game.Run("call InputManager.Up");
        Assert.Equal(State.StateType.JUMP, HeroState);
        // The jump turns into FALL within 35 frames with the hero above y 4, and after 40 more he
        // runs again on the ground at y 0.2, compared to one decimal place.
        Game.Run("frames 35");
        Assert.Equal(State.StateType.FALL, HeroState);
        Assert.True(hero.transform.position.y > 4);
        Game.Run("frames 40");
        Assert.Equal(State.StateType.RUN, HeroState);
        Assert.Equal(0.2f, hero.transform.position.y, 1);
        Assert.Equal(new[] { Achievement.Action.JUMP }, actions);
    }

    [Fact]
    public void ASecondUpInTheAirJumpsAgain() {
        List<Achievement.Action> actions = RunningGame();
        Game.Run("call InputManager.Up");
        Game.Run("frames 10");
        Game.Run("call InputManager.Up");
        Assert.Equal(State.StateType.DOUBLE_JUMP, HeroState);
        // A third Up in the air leaves the state at DOUBLE_JUMP and reports no further action.
        Game.Run("call InputManager.Up");
        Assert.Equal(State.StateType.DOUBLE_JUMP, HeroState);
        Assert.Equal(new[] { Achievement.Action.JUMP, Achievement.Action.DOUBLE_JUMP }, actions);
    }

    [Fact]
    public void DownDropsThroughTheFloatingPlatformButNotTheGround() {
        List<Achievement.Action> actions = RunningGame(70);
        // Down on the ground reports nothing. A jump then lands the hero on the floating platform
        // at y 3.2, and Down there drops him to the ground at 0.2 with JUMP_DOWN.
        Game.Run("call InputManager.Down");
        Assert.Empty(actions);
        Game.Run("call InputManager.Up");
        Game.Run("frames 70");
        Assert.Equal(3.2f, hero.transform.position.y, 1);

        Game.Run("call InputManager.Down");
        Game.Run("frames 30");
        Assert.Equal(0.2f, hero.transform.position.y, 1);
        Assert.Equal(State.StateType.RUN, HeroState);
        Assert.Contains(Achievement.Action.JUMP_DOWN, actions);
    }

    [Fact]
    public void SlideEndsBackInTheRun() {
        List<Achievement.Action> actions = RunningGame();
        Game.Run("call InputManager.Slide");
        Assert.Equal(State.StateType.SLIDE, HeroState);
        // The slide still holds after 30 frames and has ended by 60.
        Game.Run("frames 30");
        Assert.Equal(State.StateType.SLIDE, HeroState);
        Game.Run("frames 30");
        Assert.Equal(State.StateType.RUN, HeroState);
        Assert.Equal(new[] { Achievement.Action.SLIDE }, actions);
    }

    [Fact]
    public void AThrownAxeKillsTheEnemyInFrontAndGoesBackToItsPool() {
        RunningGame(200);
        var kills = new List<Enemy.Type>();
        TestGame.Bound<PlayerDidKillEnemySignal>().AddListener((type, level) => kills.Add(type));
        // After 200 frames a punching enemy is in front of the hero; one throw kills it within 30
        // frames and the axe returns to its pool, after which a second throw leaves the hero
        // running.
        Game.Run("call InputManager.Throw");
        Game.Run("frames 30");
        Assert.Equal(new[] { Enemy.Type.PUNCHING }, kills);
        Assert.Equal(1, TestGame.Bound<GameProgressData>().enemyKilled);
        Assert.True(TestGame.Named<Axe>("Axe(Clone)").isPooled);
        Game.Run("call InputManager.Throw");
        Assert.Equal(State.StateType.RUN, HeroState);
    }

    [Fact]
    public void AnObstacleCostsTwoLivesPastTheShield() {
        RunningGame();
        // A SHORT obstacle from the Egypt pool is set 2 units ahead and 0.3 up; even with the
        // shield active the hero ends at 3 lives.
        Obstacle obstacle = TestGame.Bound<LevelPrefabContainer>().egyptPrefabs.obstaclePool[Obstacle.Type.SHORT].GetReusable();
        obstacle.transform.position = hero.transform.position + new Vector3(2, 0.3f, 0);
        hero.GetComponentInChildren<Shield>().Activate();
        Game.Run("frames 30");
        Assert.Equal(3, hero.currentLife);
    }

    [Fact]
    public void FallingOntoTheFallTriggerKills() {
        RunningGame();
        // Falling to -3 must take all lives and reach DIE within 30 frames.
        hero.transform.position = new Vector3(hero.transform.position.x, -3, 0);
        Game.Run("frames 30");
        Assert.Equal(0, hero.currentLife);
        Assert.Equal(State.StateType.DIE, HeroState);
    }

    [Fact]
    public void APlaceholderTakesFromItsPoolAndTheSliceGivesItBack() {
        RunningGame(240);
        LevelSlice slice = TestGame.Named("LevelSlices").GetComponentsInChildren<LevelSlice>().First(s => s.ID > 0);
        Gold gold = slice.GetComponentsInChildren<Gold>().First();
        Assert.False(gold.isPooled);
        while (gold.transform.parent == slice.transform && !gold.isPooled) Game.Run("frames 30");
        Assert.True(gold.isPooled);
        Assert.Equal("net.fendenor.mobile.evliya.Gold Pool", gold.transform.parent.name);
    }

    [Fact]
    public void ACrowComesAfterItsWarningAndCountsAsEscaped() {
        RunningGame();
        int escaped = 0;
        TestGame.Bound<EscapedCrowSignal>().AddListener(() => escaped++);
        // Spawning at height 2.5 first shows a flight path warning under the camera follow
        // container, with no crow yet. After 90 frames the warning is destroyed, and a destroyed
        // object tests false, while one crow flies at y 2.5.
        Game.Run("call SpawnKargaSignal.Dispatch 2.5");
        GameObject warning = TestGame.Named("KargaFlightPath(Clone)");
        Assert.Equal("Camera Follow Container", warning.transform.parent.name);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Karga>());
        Game.Run("frames 90");
        Assert.False(warning);
        Karga karga = UnityEngine.Object.FindObjectsOfType<Karga>().Single();
        Assert.Equal(2.5f, karga.transform.position.y);
        Game.Run("frames 240");
        Assert.Equal(1, escaped);
    }

    [Fact]
    public void ACrowThatHitTheShieldedHeroEscapesWhenReused() {
        RunningGame();
        int escaped = 0;
        TestGame.Bound<EscapedCrowSignal>().AddListener(() => escaped++);
        // A shield booster set in the hero's path is picked up within 20 frames, so the crow
        // placed ahead hits the shielded hero and goes back to its pool without counting as
        // escaped.
        TestGame.Bound<IObjectPool<ShieldBooster>>().GetReusable().transform.position = hero.transform.position + new Vector3(1.5f, 0.2f, 0);
        Game.Run("frames 20");
        IObjectPool<Karga> crows = TestGame.Bound<IObjectPool<Karga>>();
        Karga hit = crows.GetReusable();
        hit.transform.position = hero.transform.position + new Vector3(4, 0.5f, 0);
        Game.Run("frames 120");
        Assert.True(hit.isPooled);
        Assert.Equal(0, escaped);

        // The pool hands out another crow first and then the one that hit; both, placed high
        // ahead, must escape, so the reused crow cannot keep its hit state.
        Karga other = crows.GetReusable();
        Assert.Same(hit, crows.GetReusable());
        foreach (Karga crow in new[] { other, hit }) crow.transform.position = hero.transform.position + new Vector3(8, 6, 0);
        Game.Run("frames 120");
        Assert.Equal(2, escaped);
    }

    [Fact]
    public void ACloudKeepsItsSpriteInALevelWithoutClouds() {
        RunningGame();
        CloudSlice cloud = TestGame.Bound<IObjectPool<CloudSlice>>().GetReusable();
        Sprite sprite = cloud.GetComponent<SpriteRenderer>().sprite;
        // A level asset with an empty clouds array must leave the cloud with the sprite it already
        // had.
        LevelAssets noClouds = new GameObject("NoClouds").AddComponent<NilAssets>();
        noClouds.clouds = new Sprite[0];
        cloud.OnLevelChange(noClouds);
        Assert.Same(sprite, cloud.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void ALowFrameRateLowersTheQuality() {
        RunningGame();
        var changes = new List<Configuration>();
        TestGame.Bound<ConfigurationChangedSignal>().AddListener(changes.Add);
        // Frames are run with 0.05 as their second argument to play a low frame rate: within 25
        // frames the configuration drops once, to MEDIUM, and within 60 more it reaches LOW.
        Game.Run("frames 25 0.05");
        Assert.Equal(new[] { Configuration.MEDIUM }, changes);
        Game.Run("frames 60 0.05");
        Assert.Equal(Configuration.LOW, GameProgressData.configuration);
    }

    [Fact]
    public void AnEnemyInViewThrowsItsMissileAtTheHero() {
        RunningGame();
        // A Yerli set 9 units ahead throws one Testi moving left within 30 frames; the loop then
        // steps single frames until a hit is reported or the hero passes the thrower.
        Yerli yerli = TestGame.Bound<LevelPrefabContainer>().egyptPrefabs.yerliPool.GetReusable();
        yerli.transform.position = hero.transform.position + new Vector3(9, 0.2f, 0);
        var hits = new List<int>();
        TestGame.Bound<PlayerLostLifeSignal>().AddListener((lives, position) => hits.Add(lives));
        Game.Run("frames 30");
        Testi testi = UnityEngine.Object.FindObjectsOfType<Testi>().Single();
        Assert.True(testi.rigidbody2D.velocity.x < 0);
        while (hits.Count == 0 && hero.transform.position.x < yerli.transform.position.x) Game.Run("frames 1");
        // The one value reported must equal the missile's damage, and the missile must be back in
        // its pool.
        Assert.Equal(new[] { testi.damage }, hits);
        Assert.True(testi.isPooled);
    }
}
