/*
 * Tracks the state of one run. PostConstruct subscribes to game signals, and as they arrive it
 * counts gold, kills, achievements and per-slice progress. Health, speed, distance and score are
 * read and written through the hero and the calculator objects fetched when the game starts. A
 * saved run is restored in two steps: OnGameDidLoad reads the file and copies the fields stored on
 * this object, then OnGameStart applies the values that need the hero and calculators and clears
 * the holder. Each level change snapshots per-level gains into gameEndDataList, and
 * ProgressToNextLevel walks a fixed 24-entry cycle of level, time of day and rain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace net.fendenor.mobile.evliya {
	public class GameProgressData {
		/// <summary>
		/// Holds the gains last reported for a level, plus the running totals at the previous
		/// snapshot, which SetLevelProgressData subtracts to get those gains.
		/// </summary>
		public GameProgressData.LevelProgressData levelProgressData = new GameProgressData.LevelProgressData();
		public bool shouldCreateBonusLevel;
		
		[Inject]
		public AchievementCompletedSignal achievementCompletedSignal {
			get;
			set;
		}
		
		[Inject]
		public CollectibleCollectedSignal collectibleCollectedSignal {
			get;
			set;
		}
		
		[Inject]
		public PlayerDidRunDistanceSignal playerDidRunDistanceSignal {
			get;
			set;
		}
		
		[Inject]
		public GameDidStartSignal gameDidStartSignal {
			get;
			set;
		}
		
		[Inject]
		public LevelChangedSignal levelChangedSignal {
			get;
			set;
		}
		
		/// <summary>
		/// Used in OnGameStart to fetch the distance and score calculators and the FPS HUD.
		/// </summary>
		[Inject]
		public IInjectionBinder injectionBinder {
			get;
			set;
		}
		
		[Inject]
		public PlayerDidKillEnemySignal playerDidKillEnemySignal {
			get;
			set;
		}
		
		[Inject]
		public GameDidPauseSignal gameDidPauseSignal {
			get;
			set;
		}
		
		[Inject]
		public GameDidResumeSignal gameDidResumeSignal {
			get;
			set;
		}
		
		[Inject]
		public WeatherChangedSignal weatherChangedSignal {
			get;
			set;
		}
		
		[Inject]
		public GameDidLoadSignal gameDidLoadSignal {
			get;
			set;
		}
		
		[Inject]
		public PlayerEnteredLevelSliceSignal playerEnteredLevelSliceSignal {
			get;
			set;
		}
		
		[Inject]
		public PlayerLostLifeSignal playerLostLifeSignal {
			get;
			set;
		}
		
		[Inject]
		public PotionUsedSignal potionUsedSignal {
			get;
			set;
		}
		
		[Inject]
		public ConfigurationChangedSignal configurationChangedSignal {
			get;
			set;
		}
		
		[Inject]
		public FPSIsBelowThresholdSignal fpsIsBelowThresholdSignal {
			get;
			set;
		}
		
		/// <summary>
		/// Its currentDifficulty selects the run speed in OnLevelChange.
		/// </summary>
		[Inject]
		public LevelSliceManager levelSliceManager {
			get;
			set;
		}
		
		[Inject]
		public PlayerModel player {
			get;
			set;
		}
		
		[Inject]
		public IFileIO fileIO {
			get;
			set;
		}

		/// <summary>
		/// Six entries per Level in order: day, sunset and night without rain, then the same three
		/// with rain. ProgressToNextLevel indexes this with currentLevelIndex and wraps back to 0.
		/// </summary>
		private LevelInfo[] levels = new LevelInfo[] {
			new LevelInfo(Level.EGYPT, TimeZone.DAY, false),
			new LevelInfo(Level.EGYPT, TimeZone.SUNSET, false),
			new LevelInfo(Level.EGYPT, TimeZone.NIGHT, false),
			new LevelInfo(Level.EGYPT, TimeZone.DAY, true),
			new LevelInfo(Level.EGYPT, TimeZone.SUNSET, true),
			new LevelInfo(Level.EGYPT, TimeZone.NIGHT, true),
			new LevelInfo(Level.NIL, TimeZone.DAY, false),
			new LevelInfo(Level.NIL, TimeZone.SUNSET, false),
			new LevelInfo(Level.NIL, TimeZone.NIGHT, false),
			new LevelInfo(Level.NIL, TimeZone.DAY, true),
			new LevelInfo(Level.NIL, TimeZone.SUNSET, true),
			new LevelInfo(Level.NIL, TimeZone.NIGHT, true),
			new LevelInfo(Level.ISTANBUL, TimeZone.DAY, false),
			new LevelInfo(Level.ISTANBUL, TimeZone.SUNSET, false),
			new LevelInfo(Level.ISTANBUL, TimeZone.NIGHT, false),
			new LevelInfo(Level.ISTANBUL, TimeZone.DAY, true),
			new LevelInfo(Level.ISTANBUL, TimeZone.SUNSET, true),
			new LevelInfo(Level.ISTANBUL, TimeZone.NIGHT, true),
			new LevelInfo(Level.ISTANBUL_SUBURB, TimeZone.DAY, false),
			new LevelInfo(Level.ISTANBUL_SUBURB, TimeZone.SUNSET, false),
			new LevelInfo(Level.ISTANBUL_SUBURB, TimeZone.NIGHT, false),
			new LevelInfo(Level.ISTANBUL_SUBURB, TimeZone.DAY, true),
			new LevelInfo(Level.ISTANBUL_SUBURB, TimeZone.SUNSET, true),
			new LevelInfo(Level.ISTANBUL_SUBURB, TimeZone.NIGHT, true)
		};

		/// <summary>
		/// Static, so the value is shared by every instance. OnFPSWarning lowers it one step at a
		/// time.
		/// </summary>
		public static Configuration _configuration = Configuration.HIGH;
		private PlayerDistanceCalculator _playerDistanceCalculator;
		private PlayerScoreCalculator _playerScoreCalculator;
		private FPSHud _fpsHud;
		/// <summary>
		/// Null until the player enters the first slice. OnPlayerLostLife, OnPotionUsed and
		/// OnPlayerRequestAd call into it directly, so a slice must have been entered before those
		/// events.
		/// </summary>
		private LevelSliceProgress _currentLevelSliceProgress;
		/// <summary>
		/// Set by OnGameDidLoad when a saved state is read, then applied and set back to null by
		/// OnGameStart.
		/// </summary>
		private ProgressHolder progressHolder;
		/// <summary>
		/// Indexed by difficulty in OnLevelChange: difficulty 2 gives 7.5, and any difficulty of 5
		/// or more uses the last entry, 8.5.
		/// </summary>
		private float[] _playerSpeeds = new float[] {
			6f,
			6.5f,
			7.5f,
			8f,
			8.5f
		};
		
		public GameInitiatorType initiator {
			get;
			set;
		}
		
		public string gameUUID {
			get;
			private set;
		}
		
		public Hero hero {
			get;
			set;
		}
		
		public List<Achievement> completedAchievements {
			get;
			private set;
		}
		
		public int goldCollected {
			get;
			private set;
		}
		
		/// <summary>
		/// Reads and writes go through the hero. With no hero the value reads as 0 and writes are
		/// dropped.
		/// </summary>
		public int health {
			get {
				return (!this.hero) ? 0 : this.hero.currentLife;
			}
			private set {
				if (this.hero) {
					this.hero.SetCurrentLife(value);
				}
			}
		}
		
		public int enemyKilled {
			get;
			private set;
		}
		
		/// <summary>
		/// The getter rounds the total up, so 12.1 metres reads as 13. The setter writes the
		/// calculator's initialDistance, not the total that the getter reads.
		/// </summary>
		public int metersRun {
			get {
				return (!this._playerDistanceCalculator) ? 0 : Mathf.CeilToInt(this._playerDistanceCalculator.totalDistance);
			}
			set {
				if (this._playerDistanceCalculator) {
					this._playerDistanceCalculator.initialDistance = value;
				}
			}
		}
		
		public int currentScore {
			get {
				return (!this._playerScoreCalculator) ? 0 : this._playerScoreCalculator.currentScore;
			}
			set {
				if (this._playerScoreCalculator) {
					this._playerScoreCalculator.currentScore = value;
				}
			}
		}
		
		public LevelSlice currentLevelSlice {
			get;
			private set;
		}
		
		public GameObject nextLevelSlice {
			get;
			set;
		}
		
		public float playerSpeed {
			get {
				return (!this.hero) ? 0f : this.hero.runScript.runSpeed;
			}
			set {
				if (this.hero) {
					this.hero.runScript.runSpeed = value;
				}
			}
		}
		
		public float playerSpeedIncreaseRatio {
			get;
			set;
		}
		
		public bool isHeroDead {
			get {
				return (!this.hero) ? false : this.hero.isDead;
			}
			set {
				if (this.hero) {
					this.hero.isDead = value;
				}
			}
		}
		
		public Level currentLevel {
			get;
			private set;
		}
		
		public GameType gameType {
			get;
			private set;
		}
		
		public bool isRaining {
			get;
			private set;
		}
		
		public TimeZone timeZone {
			get;
			private set;
		}
		
		public Level nextPlatformLevel {
			get;
			private set;
		}
		
		public float gameStartTime {
			get;
			private set;
		}
		
		public float lastBonusCreationTime {
			get;
			set;
		}
		
		public bool didGameStart {
			get;
			private set;
		}
		
		public bool isGamePaused {
			get;
			private set;
		}
		
		public bool didGameEnd {
			get;
			set;
		}
		
		public float minFPS {
			get {
				return (!this._fpsHud) ? 0f : this._fpsHud.minFPS;
			}
		}
		
		public float averageFPS {
			get {
				return (!this._fpsHud) ? 0f : this._fpsHud.averageFPS;
			}
		}
		
		public static Configuration configuration {
			get {
				return GameProgressData._configuration;
			}
		}
		
		public List<GameEndData> gameEndDataList {
			get;
			private set;
		}
		
		public List<Collectible.Type> boostersBought {
			get;
			private set;
		}
		
		public List<LevelSliceProgress> levelSliceProgresses {
			get;
			private set;
		}
		
		public int currentLevelIndex {
			get;
			private set;
		}
		
		/// <summary>
		/// Both constructors run this, so each instance gets a new UUID, empty lists, and start and
		/// bonus times taken from Time.time at construction.
		/// </summary>
		private void InitializeGameProgressData()
		{
			this.gameUUID = Guid.NewGuid().ToString();
			this.completedAchievements = new List<Achievement>();
			this.levelSliceProgresses = new List<LevelSliceProgress>();
			this.boostersBought = new List<Collectible.Type>();
			this.gameStartTime = Time.time;
			this.lastBonusCreationTime = Time.time;
			this.gameEndDataList = new List<GameEndData>();
		}

		public GameProgressData() {
			this.InitializeGameProgressData();
		}

		public GameProgressData(GameType newGameType) {
			this.InitializeGameProgressData();
			this.gameType = newGameType;
		}
		
		/// <summary>
		/// Runs after injection, once the signal properties are set. Deconstruct removes the same
		/// twelve listeners.
		/// </summary>
		[PostConstruct]
		public void PostConstruct()
		{
			this.achievementCompletedSignal.AddListener(this.OnAchievementComplete);
			this.collectibleCollectedSignal.AddListener(this.OnCollect);
			this.levelChangedSignal.AddListener(this.OnLevelChange);
			this.gameDidStartSignal.AddListener(this.OnGameStart);
			this.playerDidKillEnemySignal.AddListener(this.OnEnemyKill);
			this.gameDidPauseSignal.AddListener(this.OnGamePause);
			this.gameDidResumeSignal.AddListener(this.OnGameResume);
			this.gameDidLoadSignal.AddListener(this.OnGameDidLoad);
			this.playerEnteredLevelSliceSignal.AddListener(this.OnPlayerEnterLevelSlice);
			this.playerLostLifeSignal.AddListener(this.OnPlayerLostLife);
			this.potionUsedSignal.AddListener(this.OnPotionUsed);
			this.fpsIsBelowThresholdSignal.AddListener(this.OnFPSWarning);
		}

		[Deconstruct]
		public void Deconstruct()
		{
			this.achievementCompletedSignal.RemoveListener(this.OnAchievementComplete);
			this.collectibleCollectedSignal.RemoveListener(this.OnCollect);
			this.levelChangedSignal.RemoveListener(this.OnLevelChange);
			this.playerDidKillEnemySignal.RemoveListener(this.OnEnemyKill);
			this.gameDidPauseSignal.RemoveListener(this.OnGamePause);
			this.gameDidResumeSignal.RemoveListener(this.OnGameResume);
			this.gameDidStartSignal.RemoveListener(this.OnGameStart);
			this.gameDidLoadSignal.RemoveListener(this.OnGameDidLoad);
			this.playerEnteredLevelSliceSignal.RemoveListener(this.OnPlayerEnterLevelSlice);
			this.playerLostLifeSignal.RemoveListener(this.OnPlayerLostLife);
			this.potionUsedSignal.RemoveListener(this.OnPotionUsed);
			this.fpsIsBelowThresholdSignal.RemoveListener(this.OnFPSWarning);
		}
		
		/// <summary>
		/// Coins add to goldCollected and lives add one to the hero's life. A Booster picked up
		/// during a run is logged at its local position in the current slice. Before the run starts
		/// it is counted as bought instead, which GameStartData reports. Any other collectible that
		/// is not a Booster is ignored.
		/// </summary>
		private void OnCollect(Collectible collectible)
		{
			if (collectible.type == Collectible.Type.COIN)
			{
				goldCollected++;
			}
			else if (collectible.type == Collectible.Type.LIFE)
			{
				if (hero)
				{
					hero.SetCurrentLife(hero.currentLife + 1);
				}
			}
			else
			{
				Booster booster = collectible as Booster;
				if (booster != null)
				{
					if (didGameStart)
					{
						if (_currentLevelSliceProgress != null)
						{
							_currentLevelSliceProgress.BoosterCollected(collectible.transform.localPosition);
						}
					}
					else
					{
						boostersBought.Add(booster.type);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing while both gold and metres are 0. Each field is the total minus the total
		/// at the last snapshot: with 50 gold now and 30 before, the level reports 20 and the
		/// stored total becomes 50.
		/// </summary>
		public void SetLevelProgressData() {
			if (goldCollected != 0 || metersRun != 0) {
				this.levelProgressData.goldCollected = goldCollected - this.levelProgressData.previousGoldCollected;
				this.levelProgressData.metersRun = metersRun - this.levelProgressData.previousMetersRun;
				this.levelProgressData.enemyKilled = enemyKilled - this.levelProgressData.previousEnemeyKilled;
				this.levelProgressData.averageFPS = averageFPS;
				this.levelProgressData.minFPS = minFPS;
				this.levelProgressData.levelSliceProgresses = this.levelSliceProgresses;

				// Built after the gains are filled in and before the totals, slice list and FPS
				// statistics are reset below.
				GameEndData gameEndData = new GameEndData(this);
				gameEndDataList.Add(gameEndData);

				// Storing the current totals makes the next call report only what is gained after
				// this point.
				this.levelProgressData.previousGoldCollected = goldCollected;
				this.levelProgressData.previousMetersRun = metersRun;
				this.levelProgressData.previousEnemeyKilled = enemyKilled;

				this.levelSliceProgresses.Clear();
				if (_fpsHud != null)
				{
					_fpsHud.ResetFPSCalculations();
				}
			}
		}
		
		/// <summary>
		/// A BONUS level does not overwrite nextPlatformLevel, so the regular level to return to is
		/// kept. Every level change also resets the speed and takes a snapshot.
		/// </summary>
		private void OnLevelChange(Level newLevel)
		{
			currentLevel = newLevel;
			if (newLevel != Level.BONUS)
			{
				nextPlatformLevel = newLevel;
			}
			// The speed is clamped to the table: difficulty 7 uses index 4, 8.5.
			int speedIndex;
			if (levelSliceManager.currentDifficulty < _playerSpeeds.Length)
			{
				speedIndex = levelSliceManager.currentDifficulty;
			}
			else
			{
				speedIndex = _playerSpeeds.Length - 1;
			}
			playerSpeed = _playerSpeeds[speedIndex];
			SetLevelProgressData();
		}
		
		/// <summary>
		/// The calculators must be fetched first, because the metersRun and currentScore setters
		/// drop writes while the calculators are null.
		/// </summary>
		private void OnGameStart()
		{
			_playerDistanceCalculator = injectionBinder.GetInstance<PlayerDistanceCalculator>();
			_playerScoreCalculator = injectionBinder.GetInstance<PlayerScoreCalculator>();
			_fpsHud = injectionBinder.GetInstance<FPSHud>();
			didGameStart = true;
			if (progressHolder != null)
			{
				health = progressHolder.health;
				isHeroDead = progressHolder.isHeroDead;
				currentScore = progressHolder.currentScore;
				metersRun = progressHolder.metersRun;
				currentLevel = progressHolder.currentLevel;
				nextPlatformLevel = progressHolder.nextPlatformLevel;
				// This object listens to this signal, so OnLevelChange also runs here: it sets the
				// speed from difficulty and takes a snapshot.
				levelChangedSignal.Dispatch(currentLevel);
				// Every LevelSlice under the context view gets the restored level, and each of its
				// platforms is raised by 0.27 and resized to its collider width by 1.8.
				GameObject contextView = (GameObject)((MVCSContext)Context.firstContext).contextView;
				foreach (LevelSlice levelSlice in contextView.GetComponentsInChildren<LevelSlice>())
				{
					levelSlice.level = currentLevel;
					foreach (Platform platform in levelSlice.GetComponentsInChildren<Platform>())
					{
						platform.transform.position += new Vector3(0f, 0.27f, 0f);
						platform.UpdateSprite(new Vector2(platform.GetComponent<BoxCollider2D>().size.x, 1.8f));
					}
				}
				// A run saved with no health left has the hero die at once on restore.
				if (health == 0)
				{
					hero.Die(1f);
				}
				// Clearing the holder makes the restore happen only once per load.
				progressHolder = null;
			}
			// The current configuration is broadcast on every start, restored or not.
			configurationChangedSignal.Dispatch(configuration);
		}
		
		private void OnGamePause()
		{
			isGamePaused = true;
		}
		
		private void OnGameResume()
		{
			isGamePaused = false;
		}
		
		private void OnEnemyKill(Enemy.Type enemyType, Level level)
		{
			enemyKilled++;
		}
		
		/// <summary>
		/// Steps the configuration down by one in its integer value, for example from 2 to 1. At 0
		/// it stays at 0, and the signal is still dispatched.
		/// </summary>
		private void OnFPSWarning(float fps)
		{
			int lowerConfiguration = (int)configuration - 1;
			if (lowerConfiguration < 0)
			{
				lowerConfiguration = 0;
			}
			_configuration = (Configuration)lowerConfiguration;
			configurationChangedSignal.Dispatch(configuration);
		}
		
		/// <summary>
		/// Each entered slice gets a new record, added to the list that SetLevelProgressData
		/// reports and clears.
		/// </summary>
		private void OnPlayerEnterLevelSlice(LevelSlice levelSlice)
		{
			currentLevelSlice = levelSlice;
			_currentLevelSliceProgress = new LevelSliceProgress(levelSlice);
			levelSliceProgresses.Add(_currentLevelSliceProgress);
		}
		
		private void OnAchievementComplete(Achievement achievement)
		{
			// The same achievement is listed once, even if it is signalled several times.
			if (!completedAchievements.Contains(achievement))
			{
				completedAchievements.Add(achievement);
			}
		}
		
		private void OnPlayerLostLife(int livesLost, Vector2 position)
		{
			_currentLevelSliceProgress.LivesLost(livesLost, position);
		}
		
		private void OnPotionUsed(int count)
		{
			_currentLevelSliceProgress.ImmortailityPotionUsed();
		}
		
		public void OnPlayerRequestAd()
		{
			_currentLevelSliceProgress.AdRequested();
		}
		
		/// <summary>
		/// Only when the load is not the initial game. The file is deleted after reading whether or
		/// not it parsed, so a saved state is applied at most once. playerSpeed is written through
		/// the hero and takes effect only if a hero is already set.
		/// </summary>
		private void OnGameDidLoad(bool initialGame)
		{
			if (!initialGame)
			{
				string path = Application.persistentDataPath + "/StateInfo.dat";
				if (File.Exists(path))
				{
					ProgressHolder progressHolder = fileIO.Load(path, false) as ProgressHolder;
					File.Delete(path);
					// A file that could not be read as a saved run restores nothing.
					if (progressHolder == null)
					{
						return;
					}
					this.progressHolder = progressHolder;
					goldCollected = progressHolder.goldCollected;
					enemyKilled = progressHolder.enemyKilled;
					playerSpeed = progressHolder.playerSpeed;
					playerSpeedIncreaseRatio = progressHolder.playerSpeedIncreaseRatio;
					isRaining = progressHolder.isRaining;
					timeZone = progressHolder.timeZone;
					gameStartTime = progressHolder.gameStartTime;
					lastBonusCreationTime = progressHolder.lastBonusCreationTime;
					currentLevelIndex = progressHolder.currentLevelIndex;
				}
			}
		}
		
		/// <summary>
		/// Writes to the same path that OnGameDidLoad reads.
		/// </summary>
		public void SaveProgressData()
		{
			ProgressHolder progressData = new ProgressHolder(this);
			string path = Application.persistentDataPath + "/StateInfo.dat";
			fileIO.Save(path, progressData, false);
		}
		
		/// <summary>
		/// Sets only the upcoming level, time zone and rain, not currentLevel. The index is
		/// increased before use, so from 0 the first call selects entry 1, and from 23 it wraps to
		/// 0.
		/// </summary>
		public void ProgressToNextLevel()
		{
			currentLevelIndex++;
			if (currentLevelIndex >= levels.Length)
			{
				currentLevelIndex = 0;
			}
			LevelInfo levelInfo = levels[currentLevelIndex];
			nextPlatformLevel = levelInfo.level;
			timeZone = levelInfo.timeZone;
			isRaining = levelInfo.isRaining;
		}
		
		/// <summary>
		/// The previous fields hold the running totals at the last snapshot, and the other fields
		/// hold the gains since that snapshot.
		/// </summary>
		public class LevelProgressData
		{
			public int goldCollected;
			
			public int metersRun;
			
			public int enemyKilled;
			
			public float averageFPS;
			
			public float minFPS;
			
			public List<LevelSliceProgress> levelSliceProgresses;
			
			public int previousGoldCollected;
			
			public int previousMetersRun;
			
			public int previousEnemeyKilled;

			public LevelProgressData()
			{
			}
		}
	}
}
