/*
 * Serializable snapshot of a run. SaveProgressData writes it to a file and OnGameDidLoad reads it
 * back. The constructor copies values from GameProgressData, so health, speed, distance, score and
 * the dead flag come from the hero and calculators, and are 0 or false when those are absent.
 */
using System;

namespace net.fendenor.mobile.evliya
{
	[Serializable]
	public class ProgressHolder
	{
		public int goldCollected
		{
			get;
			set;
		}
		
		public int health
		{
			get;
			set;
		}
		
		public int enemyKilled
		{
			get;
			set;
		}
		
		public float playerSpeed
		{
			get;
			set;
		}
		
		public float playerSpeedIncreaseRatio
		{
			get;
			set;
		}
		
		public bool isHeroDead
		{
			get;
			set;
		}
		
		public bool isRaining
		{
			get;
			set;
		}
		
		public TimeZone timeZone
		{
			get;
			set;
		}
		
		public Level currentLevel
		{
			get;
			set;
		}
		
		public Level nextPlatformLevel
		{
			get;
			set;
		}
		
		public float gameStartTime
		{
			get;
			set;
		}
		
		public float lastBonusCreationTime
		{
			get;
			set;
		}
		
		public int currentScore
		{
			get;
			set;
		}
		
		public int metersRun
		{
			get;
			set;
		}
		
		public int levelChangeCounter
		{
			get;
			set;
		}
		
		public int currentLevelIndex
		{
			get;
			set;
		}
		
		public ProgressHolder(GameProgressData progressData)
		{
			goldCollected = progressData.goldCollected;
			health = progressData.health;
			enemyKilled = progressData.enemyKilled;
			playerSpeed = progressData.playerSpeed;
			playerSpeedIncreaseRatio = progressData.playerSpeedIncreaseRatio;
			isHeroDead = progressData.isHeroDead;
			isRaining = progressData.isRaining;
			timeZone = progressData.timeZone;
			gameStartTime = progressData.gameStartTime;
			lastBonusCreationTime = progressData.lastBonusCreationTime;
			currentScore = progressData.currentScore;
			metersRun = progressData.metersRun;
			currentLevelIndex = progressData.currentLevelIndex;
			// A run saved during a bonus level stores the regular level it would return to, so a
			// restored run resumes there rather than in the bonus.
			currentLevel = ((progressData.currentLevel != Level.BONUS) ? progressData.currentLevel : progressData.nextPlatformLevel);
			nextPlatformLevel = progressData.nextPlatformLevel;
		}
	}
}
