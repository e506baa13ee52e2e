/*
 * Keeps the catalog of achievement definitions and two active sets: timed ones, replaced when
 * their time window ends, and untimed ones, replaced when all are completed. LoadAllAchievements
 * builds the catalog from a JSON text resource. LoadActiveAchievements then rebuilds the active
 * sets from saved progress by cloning catalog entries, so it must run after the catalog is loaded.
 * Each active achievement's OnComplete routes to OnAchievementComplete, which dispatches
 * achievementCompletedSignal and reports the set to kontagentService. The reload methods pick
 * fresh sets of three through PacketAchievementSelector, raising the stored level when a request
 * yields null, and SaveActiveAchievements writes the sets, the creation date and the levels
 * through dataService.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SimpleJSON;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace net.fendenor.mobile.evliya
{
	public class AchievementManager : EvliyaService
	{
		PlayerModel _playerModel;

		/// <summary>
		/// Selection level for the untimed and timed tracks. PostConstruct reads it (default 1),
		/// ResetAchievements advances it and SaveActiveAchievements stores it.
		/// </summary>
		int _currentLevelUntimed;
		int _currentLevelTimed;
		/// <summary>
		/// Highest level. Past it, ResetAchievements clears the completed list and drops back to
		/// _maxLevel - 1.
		/// </summary>
		private int _maxLevel = 4;

		/// <summary>
		/// Also creates the AchievementTimer object that holds this manager. The creation date
		/// starts at DateTime.MinValue, so the first timed reload check passes.
		/// </summary>
		public AchievementManager ()
		{
			this.timedActivementDurationInMin = 0;
			this.allAchievements = new List<Achievement>();
			this.activeTimedAchievements = new List<Achievement>();
			this.activeUntimedAchievements = new List<Achievement>();
			this.timedAchievementCreationDate = DateTime.MinValue;
			
			CreateAchievementTimer();
		}

		/// <summary>
		/// Seeds the timed set from the given list. No timer object is created, and the creation
		/// date keeps its default value.
		/// </summary>
		public AchievementManager(List<Achievement> newTimedAchievements)
		{
			this.timedActivementDurationInMin = 0;
			this.allAchievements = new List<Achievement>();
			this.activeTimedAchievements = newTimedAchievements;
			this.activeUntimedAchievements = new List<Achievement>();
		}
		
		[Inject]
		public IDataService dataService { get; set; }

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		[Inject]
		public AchievementCompletedSignal achievementCompletedSignal { get; set; }

		[Inject]
		public AchievementsReloadedSignal achievementsReloadedSignal {get; set;}

		[Inject]
		public IKontagentService kontagentService {get; set;}


		public float timedActivementDurationInMin {get; private set;}

		public List<Achievement> allAchievements {get; private set;}
		public List<Achievement> activeTimedAchievements {get; private set;}
		public List<Achievement> activeUntimedAchievements {get; private set;}

		/// <summary>
		/// Builds a new list on each access, with timed achievements first, so callers can change
		/// it without touching the active sets.
		/// </summary>
		public List<Achievement> allActiveAchievements { 
			get { 
				List<Achievement> allActiveAch = new List<Achievement>();
				allActiveAch.AddRange(activeTimedAchievements);
				allActiveAch.AddRange(activeUntimedAchievements);
				return allActiveAch;
			}
		}

		public DateTime timedAchievementCreationDate {get; private set;}

		[PostConstruct]
		public void PostConstruct()
		{
			// The guard flag makes repeated PostConstruct calls do nothing, so the levels are read
			// once per instance.
			if (didPostConstructed) {
				return;
			}
			didPostConstructed = true;

			bool needsSave = false;
			this._playerModel = ((MVCSContext)Context.firstContext).injectionBinder.GetInstance<PlayerModel>();

			// A missing stored level defaults to 1 and is written back. A single SaveAsync covers
			// both defaults.
			int? untimedLevel = dataService.GetValue("current_level_untimed") as int?;
			if(untimedLevel == null) {
				this._currentLevelUntimed = 1;
				dataService.SetValue("current_level_untimed",1);
				needsSave = true;
			} else {
				this._currentLevelUntimed = untimedLevel.Value;
			}

			int? timedLevel = dataService.GetValue("current_level_timed") as int?;
			if(timedLevel == null) {
				this._currentLevelTimed = 1;
				dataService.SetValue("current_level_timed",1);
				needsSave = true;
			} else {
				this._currentLevelTimed = timedLevel.Value;
			}

			if(needsSave)
			{
				dataService.SaveAsync();
			}
		}

		public bool AreUntimedAchievementsCompleted()
		{
			foreach(Achievement ach in activeUntimedAchievements) { 
				if(!ach.isCompleted){
					return false;
				}
			}

			return true;
		}
	
		public bool IsTimedAchievementDurationOver()
		{
			// With the creation date at MinValue the elapsed minutes are huge, so this returns
			// true. Example: with a 240-minute duration and a creation 100 minutes ago, it returns
			// false.
			if((DateTime.Now - timedAchievementCreationDate).TotalMinutes < GetTimedAchievementDuration()) {
				return false;
			}
			return true;
		}

		public TimeSpan TimeRemainingForTimedAchievements ()
		{
			// Example: a 240-minute window created 100 minutes ago leaves 140 minutes. Past the
			// end it returns zero rather than a negative span.
			TimeSpan time = timedAchievementCreationDate.AddMinutes (GetTimedAchievementDuration ()) - DateTime.Now;
			if (time < TimeSpan.Zero) {
				return TimeSpan.Zero;
			} else {
				return time;
			}
		}

		float GetTimedAchievementDuration ()
		{
			// Zero means not yet computed. CalculateDurationForTimedAchievements always yields at
			// least 240, so once computed the value stays nonzero.
			if (timedActivementDurationInMin == 0) {
				CalculateDurationForTimedAchievements();
			}

			return timedActivementDurationInMin;
		}

		/// <summary>
		/// Duration in minutes from the highest level among the active timed achievements: level 1
		/// gives 240, 2 gives 300, 3 gives 360 and 4 gives 480. Any other level, or an empty or
		/// null list, gives 240.
		/// </summary>
		public void CalculateDurationForTimedAchievements()
		{
			float duration = 60;
			int maxLevel = 0;
			if(activeTimedAchievements != null && activeTimedAchievements.Count > 0)
			{
				foreach (Achievement currentAchievement in activeTimedAchievements) {
					// Clamp(level, maxLevel, level) returns level when it is at least maxLevel and
					// maxLevel otherwise, so this keeps the running maximum. Example: levels 2, 4
					// and 3 give 2, 4 and 4.
					maxLevel = UnityEngine.Mathf.Clamp(currentAchievement.level,maxLevel,currentAchievement.level);
				}
			}

			switch(maxLevel)
			{
				case 1 :
				duration *= 4;
				break;
				case 2 :
				duration *= 5;
				break;
				case 3 :
					duration *= 6;
				break;
				case 4 :
				duration *= 8;
				break;
				default :
					duration *= 4;
				break;
			}
			timedActivementDurationInMin = duration;
		}

		void CreateAchievementTimer ()
		{
			UnityEngine.GameObject achievementTimerGO = new UnityEngine.GameObject();
			achievementTimerGO.name = "AchievementTimer";
			// Unity requires this tag to be defined in the project's tag list.
			achievementTimerGO.tag = "AchievementTimer";
			
			AchievementTimer achTimer = achievementTimerGO.AddComponent<AchievementTimer>();
			achTimer.achievementManager = this;
		}

		/// <summary>
		/// Hooks or unhooks OnComplete together with SetActive, so a deactivated achievement stops
		/// both counting and reporting.
		/// </summary>
		void SetAchievementsActive (List<Achievement> achievements, bool isActive)
		{
			foreach(Achievement ach in achievements) {
				if(isActive)
					ach.OnComplete += OnAchievementComplete;
				else
					ach.OnComplete -= OnAchievementComplete;
				ach.SetActive(isActive);
			}
		}

		void OnAchievementComplete (Achievement achievement)
		{	
			// The completed signal goes out only for achievements still in an active set, matched
			// by ID. The kontagentService event is sent in every case.
			if(allActiveAchievements.Contains(achievement)) {
				this.achievementCompletedSignal.Dispatch(achievement);
			}
			DispatchAchievementKontagentEvent(achievement);
		}

		public void LoadAllAchievements ()
		{
			allAchievements.Clear();

			// Each top-level child of this resource becomes an achievement. Children whose "type"
			// is not recognized are skipped.
			UnityEngine.TextAsset textAsset = UnityEngine.Resources.Load("Achievements/Achievements") as UnityEngine.TextAsset;
			JSONNode node = JSONNode.Parse(textAsset.text);
			foreach (JSONNode achNode in node.Childs) {
				Achievement achievement = this.AchievementFromJSON(achNode);
				if(achievement != null)
					allAchievements.Add(achievement);
			}
			
			// Uses Achievement.CompareTo, so the catalog is ordered by ID.
			allAchievements.Sort();
		}

		public void LoadActiveAchievements()
		{
			// Each saved list replaces its active set only when present; otherwise the
			// constructor's set stays. Saved entries are rebuilt from catalog templates, so
			// LoadAllAchievements must run first.
			List<AchievementProgressData> savedTimedAch = dataService.GetValue("timed_achievements") as List<AchievementProgressData>;
			List<AchievementProgressData> savedUntimedAch = dataService.GetValue("untimed_achievements") as List<AchievementProgressData>;
			if (savedTimedAch != null) {
				activeTimedAchievements = AchievementListFromDataList(savedTimedAch);
				CalculateDurationForTimedAchievements();
				SetAchievementsActive(activeTimedAchievements, true);
			}
			if (savedUntimedAch != null) {
				activeUntimedAchievements = AchievementListFromDataList(savedUntimedAch);
				SetAchievementsActive(activeUntimedAchievements, true);
			}

			DateTime? creationDate = dataService.GetValue("timed_achievements_creation_date") as DateTime?;
			if (creationDate != null) {
				timedAchievementCreationDate = creationDate.Value;
			} else {
				// A missing date leaves MinValue, so the timed set is due for reload at once.
				timedAchievementCreationDate = DateTime.MinValue;
			}
		}

		public void SaveActiveAchievements()
		{
			// Null sets are skipped, but the creation date and both levels are always written
			// before the single SaveAsync.
			if(activeTimedAchievements != null) {
				dataService.SetValue("timed_achievements",DataListFromAchievementList(activeTimedAchievements));
			}
			if(activeUntimedAchievements != null) {
				dataService.SetValue("untimed_achievements",DataListFromAchievementList(activeUntimedAchievements));
			}

			//achievementCreationDates
			dataService.SetValue("timed_achievements_creation_date", timedAchievementCreationDate);
			dataService.SetValue("current_level_untimed", _currentLevelUntimed);
			dataService.SetValue("current_level_timed", _currentLevelTimed);

			dataService.SaveAsync();
		}

		public void ReloadNewTimedAchievements()
		{
			// Runs only once the timed window has ended. The request excludes the current and
			// completed timed achievements and asks for three at the current level. When the
			// selector returns null, the level is raised and the request repeated, excluding only
			// the current set.
			if(CanReloadNewTimedAchievements()) {
				SetAchievementsActive(activeTimedAchievements, false);

				PacketAchievementSelector packetSelector = new PacketAchievementSelector(allAchievements);
				packetSelector.exludedAchievements = JoinLists(activeTimedAchievements, GetCompletedAchievements(true));
				List <Achievement> achievements = packetSelector.SelectUniqueRandomAchievements(_currentLevelTimed, true, 3);

				if(achievements == null)
				{
					ResetAchievements(ref _currentLevelTimed, true);
					packetSelector.exludedAchievements = activeTimedAchievements;
					achievements = packetSelector.SelectUniqueRandomAchievements(_currentLevelTimed, true, 3);
				}

				activeTimedAchievements = achievements;

				// The duration is recomputed from the new set's levels before the window restarts
				// at DateTime.Now.
				CalculateDurationForTimedAchievements();
				SetAchievementsActive(activeTimedAchievements, true);
				timedAchievementCreationDate = DateTime.Now;
				this.achievementsReloadedSignal.Dispatch();
			}
		}

		public void ReloadNewUntimedAchievements()
		{
			// Same flow as the timed reload, gated on every active untimed achievement being
			// completed. Untimed sets have no duration or creation date.
			if(CanReloadNewUntimedAchievements()) {
				SetAchievementsActive(activeUntimedAchievements, false);

				PacketAchievementSelector packetSelector = new PacketAchievementSelector(allAchievements);
				packetSelector.exludedAchievements = JoinLists(activeUntimedAchievements, GetCompletedAchievements(false));
				List <Achievement> achievements = packetSelector.SelectUniqueRandomAchievements(_currentLevelUntimed, false, 3);

				if(achievements == null)
				{
					ResetAchievements(ref _currentLevelUntimed, false);
					packetSelector.exludedAchievements = activeUntimedAchievements;
					achievements = packetSelector.SelectUniqueRandomAchievements(_currentLevelUntimed, false, 3);
				}

				activeUntimedAchievements = achievements;

				SetAchievementsActive(activeUntimedAchievements, true);
				this.achievementsReloadedSignal.Dispatch();
			}
		}
		
		bool CanReloadNewTimedAchievements() 
		{
			return IsTimedAchievementDurationOver();
		}
		
		bool CanReloadNewUntimedAchievements()
		{
			return AreUntimedAchievementsCompleted();
		}

		/// <summary>
		/// Raises the level by one. Past _maxLevel it clears the matching completed list on the
		/// player model and sets the level to _maxLevel - 1. Example: level 4 becomes 5, which
		/// exceeds 4, so the list is cleared and the level becomes 3.
		/// </summary>
		void ResetAchievements(ref int level, bool isTimed)
		{
			level++;
			if(level > _maxLevel)
			{
				if(isTimed)
				{
					_playerModel.ResetCompletedTimedAchievements();
				}
				else
				{
					_playerModel.ResetCompletedUntimedAchievements();
				}

				level = _maxLevel -1;
			}
		}

		List<Achievement> JoinLists (params IEnumerable<Achievement>[] achLists)
		{
			List <Achievement> joinedList = new List<Achievement>();
			foreach(IEnumerable<Achievement> currentList in achLists) {
				joinedList.AddRange(currentList);
			}
			return joinedList;
		}

		Achievement AchievementFromJSON (JSONNode achNode)
		{
			string achType = achNode["type"].Value;
			Achievement achievement = AchievementWithType(achType);
			if(achievement != null) { 
				achievement.PopulateWithJSON(achNode);
			}
			return achievement;
		}

		/// <summary>
		/// Clones the catalog entry with the saved ID, so the template itself is never activated,
		/// then applies the saved count and flag.
		/// </summary>
		Achievement AchievementWithAchievementData (AchievementProgressData achievementData)
		{
			Achievement achievement = this.AchievementWithID(achievementData.ID).Clone() as Achievement;
			achievement.PopulateWithAchievementProgressData(achievementData);
			return achievement;			
		}

		List<Achievement> AchievementListFromDataList (List<AchievementProgressData> dataList)
		{
			List<Achievement> achList = new List<Achievement>();
			foreach(AchievementProgressData data in dataList) {
				achList.Add(AchievementWithAchievementData(data));
			}
			return achList;
		}

		List<AchievementProgressData> DataListFromAchievementList (List<Achievement> achievements)
		{
			List<AchievementProgressData> dataList = new List<AchievementProgressData>();
			foreach(Achievement ach in achievements) {
				dataList.Add(ach.Serialize());
			}
			return dataList;
		}

		Achievement AchievementWithType (string achType)
		{
			// The types "booster", "action", "run" and "enemy" map to injected subclasses; any
			// other type yields null, which AchievementFromJSON passes through.
			if(achType.Equals("booster")) { return injectionBinder.GetInstance<BoosterAchievement>(); }
			else if(achType.Equals("action")) { return injectionBinder.GetInstance<ActionAchievement>(); }
			else if(achType.Equals("run")) { return injectionBinder.GetInstance<DistanceAchievement>(); }
			else if(achType.Equals("enemy")) { return injectionBinder.GetInstance<EnemyAchievement>(); }
			return null;
		}

		Achievement AchievementWithID (int achID)
		{
			Achievement achievement = allAchievements.Find(ach => ach.ID == achID);
			return achievement;
		}

		/// <summary>
		/// Turns the player model's completed IDs for the chosen track into catalog instances. A
		/// null ID list gives an empty result.
		/// </summary>
		List<Achievement> GetCompletedAchievements (bool timed)
		{
			List<Achievement> achievements = new List<Achievement>();

			List<int> completedAchIds;
			if(timed)
				completedAchIds = _playerModel.completedTimedAchievements;
			else
				completedAchIds = _playerModel.completedUntimedAchievements;

			if (completedAchIds != null) {
				foreach(int achID in completedAchIds) {
					achievements.Add(AchievementWithID(achID));
				}
			}
			
			return achievements;
		}

		void DispatchAchievementKontagentEvent (Achievement achievement) 
		{
			// Reports the whole active set holding the achievement: "TimeMissions" for the timed
			// set, "RegularMission" otherwise. The level and group identifier come from the set's
			// first entry.
			string evtname = string.Empty;
			List <Achievement> achList = null;

			if(activeTimedAchievements.Contains(achievement)) {
				evtname = "TimeMissions";
				achList = activeTimedAchievements;
			} else {
				evtname = "RegularMission";
				achList = activeUntimedAchievements;
			}			


			// Example: a set with IDs 12, 15 and 20 where only the middle one is complete gives
			// achIDs "12,15,20" and states "010".
			string achIDs = achList.Aggregate(string.Empty,(a,b) => a + (a!=string.Empty ? "," : string.Empty) + b.ID.ToString());
			string states = achList.Aggregate(string.Empty,(a,b) => a + (b.isCompleted ? "1":"0"));

			kontagentService.SendEvent(evtname, states, null, achList[0].level.ToString()+","+achList[0].groupIdentifier, null, achIDs);
		}
	}
}
