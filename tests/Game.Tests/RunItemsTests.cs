/*
 * Drives a running game frame by frame to check in-run pickups: gold, lives, each booster's effect
 * and expiry, boosters stored before the run, missions, and double score. Items are taken from the
 * pools bound in the game context and placed just ahead of the hero, so the hero's own movement
 * brings them into contact. Asserts then read the bound GameProgressData, the hero's booster list
 * and named UI objects. Each call to RunningGame starts a new game on a new data folder, so later
 * parts of a test never see state from earlier ones.
 */
using System.Collections.Generic;
using System.Linq;
using net.fendenor.mobile.evliya;
using UnityEngine;
using Xunit;

public class RunItemsTests {
    /// <summary>
    /// Read through TestGame on each access, so each freshly started game is used.
    /// </summary>
    static Hero hero { get { return TestGame.hero; } }
    static GameProgressData progress { get { return TestGame.Bound<GameProgressData>(); } }
    static void RunningGame(int frames = 60) { TestGame.RunningGame(frames); }

    /// <summary>A pooled object put in the hero's way, dx ahead and dy above.</summary>
    static T Ahead<T>(float dx, float dy) where T : MonoBehaviour, IPoolable {
        // Taking the object from the bound pool keeps it in the pool's cycle, so a test can later
        // check that it went back.
        T item = TestGame.Bound<IObjectPool<T>>().GetReusable();
        item.transform.position = hero.transform.position + new Vector3(dx, dy, 0);
        return item;
    }

    static BoosterBehaviour.ActiveBooster Active(Collectible.Type type) {
        // Gives null once the booster has left the active list, which is how expiry is checked.
        return hero.boosters.activeBoosters.FirstOrDefault(b => b.type == type);
    }

    [Fact]
    public void GoldInTheWayIsCollectedCountedAndPooled() {
        RunningGame();
        var collected = new List<Collectible.Type>();
        TestGame.Bound<CollectibleCollectedSignal>().AddListener(c => collected.Add(c.type));
        // A dy of 0.2 puts the coin in the hero's running line, so the hero reaches it within the
        // 30 frames.
        Gold gold = Ahead<Gold>(2, 0.2f);
        Game.Run("frames 30");
        Assert.Equal(new[] { Collectible.Type.COIN }, collected);
        Assert.Equal(1, progress.goldCollected);
        // The collected coin is back in its pool, not destroyed.
        Assert.True(gold.isPooled);
        Game.Run("frames 1");
        // The label updates a frame after the pickup and shows the total with a thousands
        // separator, here 1,001.
        Assert.Equal("1,001", TestGame.Named<Resource>("Gold Resource").text.text);
    }

    [Fact]
    public void ALostLifeComesBackWithALifePickup() {
        RunningGame();
        // A short obstacle at dy 0.3 sits in the hero's path and costs one life.
        Obstacle obstacle = TestGame.Bound<LevelPrefabContainer>().egyptPrefabs.obstaclePool[Obstacle.Type.SHORT].GetReusable();
        obstacle.transform.position = hero.transform.position + new Vector3(2, 0.3f, 0);
        Game.Run("frames 30");
        Assert.Equal(3, hero.currentLife);
        // The health bar has one child per life, so it must follow currentLife.
        Assert.Equal(3, TestGame.Named("HealthBar").transform.Cast<Transform>().Count());
        Game.Run("frames 60");
        Ahead<Life>(2, 0.2f);
        Game.Run("frames 30");
        Assert.Equal(4, hero.currentLife);
    }

    [Fact]
    public void EachBoosterHasItsEffectAndItsIndicatorClearsOnExpiry() {
        RunningGame();
        // The roll picked up before the run is kept, unused, for the end.
        Assert.Equal(new[] { Collectible.Type.ROLL }, progress.boostersBought);
        Assert.False(Active(Collectible.Type.ROLL).isEnabled);
        // A second roll is stacked, not used.
        Object.Instantiate((GameObject)Resources.Load("GameElements/Collectibles/Roll")).transform.position = hero.transform.position + new Vector3(1.5f, 0.2f, 0);
        Game.Run("frames 20");
        // Picking up a roll the hero already holds raises its count to 2 instead of starting a
        // roll.
        Assert.Equal(2, Active(Collectible.Type.ROLL).count);
        Assert.False(Active(Collectible.Type.ROLL).isEnabled);
        Assert.NotEqual(State.StateType.ROLL, TestGame.HeroState);

        // Magnet: gold beside the path is pulled in.
        Ahead<MagnetBooster>(1.5f, 0.2f);
        Game.Run("frames 20");
        Assert.True(Active(Collectible.Type.MAGNET).isEnabled);
        // There are two indicators: the held roll and the live magnet.
        Assert.Equal(2, TestGame.Named("BoosterIndicators").transform.Cast<Transform>().Count());
        // Gold at dy 3 is off the running line, so the hero gets it only by the magnet's pull.
        Ahead<Gold>(2, 3);
        Game.Run("frames 30");
        Assert.Equal(1, progress.goldCollected);
        // 360 frames run past the magnet's time, so it is removed and only the roll's indicator is
        // left.
        Game.Run("frames 360");
        Assert.Null(Active(Collectible.Type.MAGNET));
        Assert.Equal(Collectible.Type.ROLL, TestGame.Named("BoosterIndicators").GetComponentInChildren<BoosterIndicator>().activeBooster.type);

        // Shield: an enemy's blow takes no life.
        RunningGame();
        Ahead<ShieldBooster>(1.5f, 0.2f);
        Game.Run("frames 20");
        EgyptFedai fedai = TestGame.Bound<LevelPrefabContainer>().egyptPrefabs.fedaiPool.GetReusable();
        fedai.transform.position = hero.transform.position + new Vector3(3, 0.2f, 0);
        // The life count is taken before the enemy reaches the hero, so any lost life would show
        // as a difference.
        int lives = hero.currentLife;
        Game.Run("frames 40");
        Assert.Equal(lives, hero.currentLife);

        // Golden axe: ten more damage, so an enemy of eleven lives falls to one throw.
        RunningGame();
        Ahead<GoldenAxeBooster>(1.5f, 0.2f);
        Game.Run("frames 20");
        Vezir vezir = TestGame.Bound<LevelPrefabContainer>().egyptPrefabs.vezirPool.GetReusable();
        // The pooled vezir is given 11 lives, and PrepareForPool is then run again so the new
        // maximum is in place before it meets the throw.
        vezir.maxLife = 11;
        vezir.PrepareForPool();
        vezir.transform.position = hero.transform.position + new Vector3(8, 0.2f, 0);
        Game.Run("call InputManager.Throw");
        Game.Run("frames 30");
        // Zero lives after one throw means that throw dealt at least 11 damage.
        Assert.Equal(0, vezir.currentLife);

        // Wingo: the hero flies and changes lanes with Up and Down; when it is over he falls.
        RunningGame();
        Ahead<Wingo>(1.5f, 0.2f);
        Game.Run("frames 20");
        Assert.Equal(State.StateType.FLY, TestGame.Bound<IStateController>().currentState.type);
        // The starting height marks the lane that Up and Down are measured from.
        float lane = hero.transform.position.y;
        Game.Run("call InputManager.Up");
        Game.Run("frames 20");
        // Up lifts the hero by between 2 and 3.6 units.
        Assert.InRange(hero.transform.position.y - lane, 2, 3.6f);
        Game.Run("call InputManager.Down");
        Game.Run("frames 20");
        // Down brings him back within 0.8 of the starting lane.
        Assert.InRange(hero.transform.position.y - lane, -0.8f, 0.8f);
        // 200 more frames outlast the wingo, after which the hero must leave FLY.
        Game.Run("frames 200");
        Assert.Null(Active(Collectible.Type.WINGO));
        Assert.NotEqual(State.StateType.FLY, TestGame.Bound<IStateController>().currentState.type);
        // A ground object is put in place for the hero to land on after the fall.
        Assert.NotNull(TestGame.Named("ImmortalGround(Clone)"));
    }

    [Fact]
    public void ABoosterPickedUpBeforeTheRunIsStoredAndUsedFromItsIndicator() {
        // No frames are run after the start press, so the booster is met at the very start.
        RunningGame(0);
        // Placing it at the hero's own position means it is picked up in the first frames.
        Ahead<MagnetBooster>(0, 0);
        Game.Run("frames 30");
        Assert.True(progress.didGameStart);
        // A pickup made this early is added to boostersBought and held, not used.
        Assert.Contains(Collectible.Type.MAGNET, progress.boostersBought);
        BoosterBehaviour.ActiveBooster magnet = Active(Collectible.Type.MAGNET);
        Assert.False(magnet.isEnabled);
        BoosterIndicator indicator = TestGame.Named("BoosterIndicators").GetComponentsInChildren<BoosterIndicator>()
            .Single(i => i.activeBooster.type == Collectible.Type.MAGNET);
        Assert.True(indicator.useButton.gameObject.activeSelf);

        // Pressing the indicator enables the held booster, uses up the stored copy (count goes to
        // 0) and hides the button.
        indicator.UseBoosterButtonClicked();
        Assert.True(magnet.isEnabled);
        Assert.Equal(0, magnet.count);
        Assert.False(indicator.useButton.gameObject.activeSelf);
    }

    [Fact]
    public void ACollectMissionCountsPickupsOfItsBoosterOnly() {
        RunningGame();
        BoosterAchievement mission = TestGame.Bound<BoosterAchievement>();
        // A mission that needs three magnet pickups; only pickups of that one booster type should
        // raise its count.
        mission.PopulateWithJSON(SimpleJSON.JSONNode.Parse("{\"id\":99,\"type\":\"booster\",\"object\":\"magnet\",\"action\":\"collect\",\"count\":3,\"description\":\"ACH_USE_MAGNET\"}"));
        mission.SetActive(true);
        Ahead<ShieldBooster>(1.5f, 0.2f);
        Game.Run("frames 20");
        // A shield pickup leaves the count at 0.
        Assert.Equal(0, mission.currentCount);
        Ahead<MagnetBooster>(1.5f, 0.2f);
        Game.Run("frames 20");
        Assert.Equal(1, mission.currentCount);
    }

    [Fact]
    public void DoubleScoreDoublesThePointsOfEachMetre() {
        RunningGame();
        int score = progress.currentScore;
        Game.Run("frames 60");
        // The points scored over 60 frames at normal rate.
        int single = progress.currentScore - score;
        Ahead<DoubleScoreBooster>(1.5f, 0.2f);
        Game.Run("frames 20");
        score = progress.currentScore;
        Game.Run("frames 60");
        // Over the same 60 frames with the booster, the points must be exactly twice as many.
        Assert.Equal(2 * single, progress.currentScore - score);
    }

    [Fact]
    public void AMissionCompletedInTheRunIsListedAndReported() {
        RunningGame();
        // The first active untimed mission is taken, whatever kind it is.
        Achievement mission = SharedContext.achievementManager.activeUntimedAchievements[0];
        string output = TestGame.Output(() => {
            // For targetCount rounds, the loop sends the signal that this kind of mission listens
            // to.
            for (int i = 0; i < mission.targetCount; i++) {
                switch (mission) {
                    case DistanceAchievement _: TestGame.Bound<PlayerDidRunDistanceSignal>().Dispatch(1); break;
                    case BoosterAchievement booster: TestGame.Bound<BoosterActivatedSignal>().Dispatch(new BoosterBehaviour.ActiveBooster(booster.type)); break;
                    // This guarded case must stay above the plain ActionAchievement case, because
                    // a switch takes the first case that matches.
                    case ActionAchievement action when action.action == Achievement.Action.COLLECT:
                        // The coin is placed far from the hero (30 ahead, 10 up), so only the
                        // dispatched signal counts it and the hero never touches it.
                        TestGame.Bound<CollectibleCollectedSignal>().Dispatch(Ahead<Gold>(30, 10)); break;
                    case ActionAchievement action: TestGame.Bound<PlayerDidPerformActionSignal>().Dispatch(action.action, action.target); break;
                }
            }
        });
        Assert.True(mission.isCompleted);
        Assert.Contains(mission, progress.completedAchievements);
        Assert.Contains(mission.ID, SharedContext.playerModel.completedUntimedAchievements);
        // Completing the mission also sends a RegularMission analytics event.
        Assert.Contains("customEvent(\"RegularMission\"", output);
    }
}
