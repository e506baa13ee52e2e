/*
 * Keeps the player's gold, potions, high score, achievement progress, launch count and Google Play
 * flag in memory; PostConstruct loads them from the injected data service, with defaults for
 * missing keys. Gold and potion changes only dispatch resourceUpdateSignal and reach storage
 * through SavePlayerModel, while achievements, launch count, score resets and the Google Play flag
 * save themselves at once. Cloud data arrives as JSON in OnCloudDataReceive and replaces local
 * data only when its timestamp is newer; otherwise local values are pushed back to the cloud.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.impl;
using Facebook.MiniJSON;

namespace net.fendenor.mobile.evliya
{
	public class PlayerModel : EvliyaService
	{
		#region State signals

		[Inject]
		public AchievementCompletedSignal achievementCompletedSignal{ get; set; }

		#endregion

		#region Services

		[Inject]
		public IDataService dataService{ get; set; }

		[Inject]
		public ResourceUpdateSignal resourceUpdateSignal{ get; set; }

		[Inject(SocialServiceType.FACEBOOK)]
		public ISocialService facebookService{ get; set; }

		[Inject]
		public HighScoreUpdateSignal highScoreUpdateSignal{ get; set; }

		[Inject]
		public net.fendenor.mobile.localization.ILocalizationManager localizationManager{ get; set; }

		[Inject]
		public IKontagentService kontagentService{ get; set; }

		[Inject(SocialServiceType.GOOGLEPLUS)]
		public ISocialService googlePlusService{ get; set; }

		#endregion

		#region Properties

		public List<int> completedUntimedAchievements{ get; private set;}

		public List<int> completedTimedAchievements{ get; private set;}

		public int achievementUntimedCompletionCount{ get; private set;}

		public int achievementTimedCompletionCount{ get; private set;}

		public int gameLaunchCount{ get; private set;}

		public bool connectedGooglePlay { get;  private set;}

		#endregion

		#region Private vars

		private int highScore = 0;	
		private int gold = 0;
		private int potion = 0;
		/// <summary>
		/// Holds DateTime.Now.Ticks from the last SavePlayerModel call and is compared with the
		/// cloud record's timestamp to decide which side wins.
		/// </summary>
		private long localTimestamp;
		
		// data store related vars
		private string goldDSK = "gold_dsk"; // gold data store key
		private string potionDSK = "potion_dsk"; // potion data store key
		private string highScoreDSK = "high_score_dsk"; // high score data store key
		private string achievementsTimedDSK = "achievements_timed_dsk";
		private string achievementTimedCCDSK = "achievementCC_timed_dsk";
		private string achievementsUntimedDSK = "achievements_untimed_dsk";
		private string achievementUntimedCCDSK = "achievementCC_untimed_dsk";
		private string localTimestampDSK= "timestampDSK";
		private string gameLaunchCountDSK = "gameLaunchCount_dsk";
		private string connectedGooglePlayDSK = "connectedGooglePlay_dsk";
		#endregion

		/// <summary>
		/// Only a static call happens here, because injected members aren't set yet at
		/// construction.
		/// </summary>
		public PlayerModel() {
			CreateHockeyAppObject();
		}

		~PlayerModel() {
			this.achievementCompletedSignal.RemoveListener(OnAchievementComplete);
		}

		#region Init & Destroy
		
		[PostConstruct]
		public void PostConstruct() {
			// A second call returns here, so the achievement listener is added only once and
			// stored values don't overwrite changes already made in memory.
			if(didPostConstructed) {
				return;
			}
			didPostConstructed = true;
			ConfigureProxyObject();
			this.achievementCompletedSignal.AddListener(OnAchievementComplete);

			// Each key falls back to a default when it is missing: 1000 gold, 30 potions, empty
			// achievement lists, zero counts and timestamp, and false for Google Play. Stored
			// values are unboxed with exact casts, so a value saved as a different type would
			// throw.
			this.gold = this.dataService.GetValue(this.goldDSK) == null ? 1000 : (int)this.dataService.GetValue(this.goldDSK);
			this.potion = this.dataService.GetValue(this.potionDSK) == null ? 30 : (int)this.dataService.GetValue(this.potionDSK);
			this.completedTimedAchievements = this.dataService.GetValue(this.achievementsTimedDSK) == null ? new List<int>() : (List<int>) this.dataService.GetValue(this.achievementsTimedDSK);
			this.achievementTimedCompletionCount = this.dataService.GetValue(this.achievementTimedCCDSK) == null ? 0 : (int) this.dataService.GetValue(this.achievementTimedCCDSK);
			this.completedUntimedAchievements = this.dataService.GetValue(this.achievementsUntimedDSK) == null ? new List<int>() : (List<int>) this.dataService.GetValue(this.achievementsUntimedDSK);
			this.achievementUntimedCompletionCount = this.dataService.GetValue(this.achievementUntimedCCDSK) == null ? 0 : (int) this.dataService.GetValue(this.achievementUntimedCCDSK);
			this.highScore = this.dataService.GetValue(this.highScoreDSK) == null ? 0 : (int)this.dataService.GetValue(this.highScoreDSK);
			this.localTimestamp = this.dataService.GetValue(this.localTimestampDSK) == null ? 0 : (long)this.dataService.GetValue(this.localTimestampDSK);
			this.gameLaunchCount = this.dataService.GetValue(this.gameLaunchCountDSK) == null ? 0 : (int)this.dataService.GetValue(this.gameLaunchCountDSK);
			this.connectedGooglePlay = this.dataService.GetValue(this.connectedGooglePlayDSK) == null ? false : (bool)this.dataService.GetValue(this.connectedGooglePlayDSK);
		}

		private void OnAchievementComplete(Achievement achievement) {
			// Timed and untimed achievements go to separate lists; an ID already in its list is
			// ignored, and each new ID saves that list at once.
			if(achievement.isTimed) {
				if(!this.completedTimedAchievements.Contains(achievement.ID)) {
					this.completedTimedAchievements.Add(achievement.ID);
					this.dataService.SetValue(this.achievementsTimedDSK, this.completedTimedAchievements);
					this.dataService.SaveAsync();
				}
			} else {
				if(!this.completedUntimedAchievements.Contains(achievement.ID)) {
					this.completedUntimedAchievements.Add(achievement.ID);
					this.dataService.SetValue(this.achievementsUntimedDSK, this.completedUntimedAchievements);
					this.dataService.SaveAsync();
				}
			}
		}
		
		#endregion
		
		#region Public API
		
		public void ResetCompletedTimedAchievements() {
			// Starts a new round: the list is emptied and the round count rises (2 becomes 3), and
			// both are saved in one SaveAsync. The untimed reset below works the same way.
			this.completedTimedAchievements.Clear();
			this.dataService.SetValue(this.achievementsTimedDSK, this.completedTimedAchievements);
			this.achievementTimedCompletionCount++;
			this.dataService.SetValue(this.achievementTimedCCDSK, this.achievementTimedCompletionCount);
			this.dataService.SaveAsync();
		}
		
		public void ResetCompletedUntimedAchievements() {
			this.completedUntimedAchievements.Clear();
			this.dataService.SetValue(this.achievementsUntimedDSK, this.completedUntimedAchievements);
			this.achievementUntimedCompletionCount++;
			this.dataService.SetValue(this.achievementUntimedCCDSK, this.achievementUntimedCompletionCount);
			this.dataService.SaveAsync();
		}	
		
		// GOLD Methods

		/// <summary>
		/// Gets the gold amount for current player.
		/// </summary>
		/// <returns>Gold amount</returns>
		public int GetGoldAmount()
		{	
			return this.gold;
		}
		
		/// <summary>
		/// Sets total gold amount for current player.
		/// </summary>
		/// <param name="newGold">New gold amount</param>
		public void SetGoldAmount(int newGold)
		{
			// Sets gold without dispatching resourceUpdateSignal or saving, unlike IncreaseGold
			// and DecreaseGold.
			this.gold = newGold;
		}
		
		/// <summary>
		/// Increse total gold amount for current player in the game.
		/// </summary>
		/// <param name="increaseAmount">Amount which will increase</param>
		public void IncreaseGold(int increaseAmount)
		{
			this.gold += increaseAmount;
			this.resourceUpdateSignal.Dispatch();
		}
		
		/// <summary>
		/// Decrease total gold amount for current player in the game.
		/// </summary>
		/// <param name="decreaseAmount">Amount which will decrease.</param>
		public void DecreaseGold(int decreaseAmount)
		{
			// The amount is subtracted as given, so 10 minus 15 leaves -5; any balance check
			// belongs to the caller.
			this.gold -= decreaseAmount;
			this.resourceUpdateSignal.Dispatch();
		}
		
		/// <summary>
		/// Gets the potion amount for current player.
		/// </summary>
		/// <returns>Potion amount</returns>
		public int GetPotionAmount()
		{
			return this.potion;	
		}
		
		/// <summary>
		/// Sets total potion amount for current player.
		/// </summary>
		/// <param name="newPotion">New potion amount</param>
		public void SetPotionAmount(int newPotion)
		{
			// Like SetGoldAmount, this sends no signal and doesn't save.
			this.potion = newPotion;
		}
		
		/// <summary>
		/// Increse total potion amount for current player in the game.
		/// </summary>
		/// <param name="increaseAmount">Amount which will increase</param>
		public void IncreasePotion(int increaseAmount)
		{
			this.potion += increaseAmount;
			this.resourceUpdateSignal.Dispatch();
		}
		
		/// <summary>
		/// Decrease total potion amount for current player in the game.
		/// </summary>
		/// <param name="decreaseAmount">Amount which will decrease.</param>
		public void DecreasePotion(int decreaseAmount)
		{
			this.potion -= decreaseAmount;
			this.resourceUpdateSignal.Dispatch();
		}
		
		// END - GOLD Methods
		
		/// <summary>
		/// Saves player informations to data store.
		/// </summary>
		public void SavePlayerModel() {
			// Stamps the save with the current local ticks so later cloud records can be compared
			// against it; achievements and the launch count aren't written here because they save
			// when they change.
			this.localTimestamp = System.DateTime.Now.Ticks;
			this.dataService.SetValue(this.localTimestampDSK,this.localTimestamp);
			this.dataService.SetValue(this.goldDSK, this.gold);
			this.dataService.SetValue(this.highScoreDSK, this.highScore);
			this.dataService.SetValue(this.potionDSK, this.potion);
			this.dataService.SaveAsync();
		}
	
		public int GetHighScore() {
			return this.highScore;
		}

		public void SetLastScore(int newLastScore) {
			// Only a higher score is kept: with a high score of 500, 450 is ignored, while 600 is
			// stored, published to both social services and signalled. It is saved later by
			// SavePlayerModel, not here.
			if(newLastScore > this.highScore) {
				this.highScore = newLastScore;
				this.facebookService.PublishScore(highScore);
				googlePlusService.PublishScore(highScore);
				this.highScoreUpdateSignal.Dispatch();
			}
		}

		private void CreateHockeyAppObject() {
			HockeyAppManager.CreateHockeyAppGameObject();
		}

		#endregion

		#region ICloud


		public void SaveDataToICloud() {
			// Skipped in the editor, where no native cloud call is made.
			if(Application.isEditor) {
				return;
			}
			string goldStr = this.gold.ToString();
			string highScoreStr = this.highScore.ToString();
			string potionStr = this.potion.ToString();
			// Values are sent as strings, with the current ticks as the timestamp rather than
			// localTimestamp; OnCloudDataReceive expects string values back and parses them.
			string localTimeStampStr = DateTime.Now.Ticks.ToString();
			ICloudService.saveRecord(goldStr, highScoreStr, potionStr,localTimeStampStr);
		}

		private void FetchICloudData() {
			if(Application.isEditor) {
				return;
			}
			ConfigureProxyObject();
			ICloudService.getUserData();
		}

		public void OnCloudDataReceive(string msg) {
			Dictionary<string,object> deserialized = (Dictionary<string,object>)Json.Deserialize(msg);
	
			if(deserialized.ContainsKey("Timestamp")) {
				// The timestamp must arrive as a string of ticks; a record without a Timestamp key
				// is ignored entirely.
				long cloudTimestamp = long.Parse((string)deserialized["Timestamp"]);
				// Only if cloud save has a later local_timestamp than the game's current saved data, update the game's data from the cloud save.
				if(cloudTimestamp > this.localTimestamp) {
					if(deserialized.ContainsKey("Gold")) {
						this.gold = int.Parse((string)deserialized["Gold"]);
					}
					if(deserialized.ContainsKey("HighScore")) {
						// The high score goes through SetLastScore, so a lower cloud value never
						// lowers the local one, and a higher one is published.
						SetLastScore(int.Parse((string)deserialized["HighScore"]));
					}
					if(deserialized.ContainsKey("Potion")) {
						this.potion = int.Parse((string)deserialized["Potion"]);
					}
					// Saving resets localTimestamp to now, which is normally later than the cloud
					// record's timestamp. For example, after cloud 200 wins over local 100, the
					// next comparison pushes local data up unless the cloud changes again.
					SavePlayerModel();
					this.resourceUpdateSignal.Dispatch();
				} else {
					// Cloud records that are equal or older are overwritten with local values; a
					// cloud 100 against a local 100 takes this branch.
					SaveDataToICloud();
				}
			} 
		}

		#endregion

		#region GamePlay

		public void IncreaseGameLaunchCount() {
			// Counts launches across runs and saves the new count at once.
			this.gameLaunchCount ++;
			dataService.SetValue(this.gameLaunchCountDSK, this.gameLaunchCount);
			dataService.SaveAsync();
		}

		#endregion
		#region iOS related
		/// <summary>
		/// Creates the listener object in the scene if it does not exist yet
		/// </summary>

		private void ConfigureProxyObject()
		{
			// The object is looked up by name, so only one listener object is created however
			// often this runs; DontDestroyOnLoad keeps it across scene loads.
			GameObject evliyaIOSListenerGameObject = GameObject.Find("EvliyaIOSListener");

			if(evliyaIOSListenerGameObject == null) {
				evliyaIOSListenerGameObject = new GameObject();
				evliyaIOSListenerGameObject.name = "EvliyaIOSListener";
				evliyaIOSListenerGameObject.AddComponent<ICloudServiceListener>();
				evliyaIOSListenerGameObject.AddComponent<HandoffServiceListener>();
				GameObject.DontDestroyOnLoad(evliyaIOSListenerGameObject);
			}
		}

		public void ResetPlayerScore() {
			this.highScore = 0;
			dataService.SetValue(this.highScoreDSK, this.highScore);
			dataService.SaveAsync();
			facebookService.DeleteScore();
		}

		public void UpdateGooglePlayConnectInfo() {
			// The flag is only ever set to true here, and it is saved at once so the next
			// PostConstruct reads it back.
			connectedGooglePlay = true;
			dataService.SetValue(connectedGooglePlayDSK, connectedGooglePlay);
			dataService.SaveAsync();
		}
		#endregion
	}
}
