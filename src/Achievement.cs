/*
 * Base for achievements that count player progress toward a target and fire OnComplete once the
 * target is reached. PopulateWithJSON fills the fixed definition from a JSON node.
 * PopulateWithAchievementProgressData and Serialize move the per-player count and completion flag
 * in and out. SetActive hooks the instance to game signals, and subclasses feed progress through
 * IncreaseCount from their own signal handlers. Identity, ordering and hashing rest on ID alone,
 * so two instances with the same ID count as the same achievement.
 */
using System;

using SimpleJSON;

using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using net.fendenor.mobile.localization;

namespace net.fendenor.mobile.evliya
{
	public abstract class Achievement : ICloneable, IEquatable<Achievement>, IComparable<Achievement>
	{
		public enum Action {
			RUN,
			SLIDE,
			JUMP,
			DOUBLE_JUMP,
			KILL,
			COLLECT,
			SCORE,
			ESCAPE,
			USE,
			JUMP_DOWN
		}
		
		public enum Target {
			POTION,
			ENEMY,
			OBSTACLE,
			CROW,
			NONE
		}

		public enum Group {
			USE_BOOSTER,
			RUN,
			SLIDE_BELOW_OBSTACLE,
			JUMP_OVER_OBSTACLE,
			SLIDE,
			JUMP,
			JUMP_OVER_ENEMY,
			DOUBLE_JUMP_OVER_OBSTACLE,
			DOUBLE_JUMP,
			USE_POTION,
			COLLECT_BOOSTER,
			COLLECT_GOLD,
			SCORE_POINTS,
			ESCAPE_CROW,
			NEUTRALIZE_ENEMY,
			UNKNOWN
		}

		public enum Scope {
			SINGLE_RUN,
			TOTAL_RUN
		}

		public delegate void OnCompleteHandler(Achievement achievement);
		/// <summary>
		/// Raised from IncreaseCount on the call that makes currentCount equal targetCount. Later
		/// calls return early, so it fires at most once until isCompleted is set false again.
		/// </summary>
		public event OnCompleteHandler OnComplete;

		public virtual int ID { get; protected set; }
		public virtual int level { get; private set; }
		public virtual string groupIdentifier {  get; private set; }
		public string description { get; protected set; }
		public Scope scope { get; protected set; }

		public Group group {get; protected set;}
		public int targetCount { get; protected set; }
		public int currentCount { get; private set; }

		public int lifeWaterReward { get; protected set; }
		public int goldReward { get; protected set; }

		public virtual bool isTimed { get; private set; }

		public bool isCompleted{ get; protected set; }

		protected bool _isActive = false;
		public bool isActive
		{
			get {
				return _isActive;
			}
		}

		[Inject]
		public GameDidStartSignal gameDidStartSignal {get; set;}


		[PostConstruct]
		public virtual void PostConstruct()
		{
		}
		
		public virtual void PopulateWithJSON (JSONNode achNode)
		{
			this.ID = achNode ["id"].AsInt;
			this.level = achNode["level"].AsInt;
			this.groupIdentifier = achNode["groupIdentifier"].Value;
			this.targetCount = achNode ["count"].AsInt;

			// The localized text is used as a format string with the target count as argument {0},
			// so a count of 20 appears as 20 wherever the text holds {0}.
			this.description = string.Format(
				localizationManager.GetLocalizedString(achNode ["description"].Value), this.targetCount.ToString ());

			// Any scope value other than "single_run", including a missing one, yields TOTAL_RUN.
			this.scope = achNode ["scope"].Value.Equals ("single_run") ? Scope.SINGLE_RUN : Scope.TOTAL_RUN;
			
			this.currentCount = 0;
			
			this.lifeWaterReward = achNode ["life_water"].AsInt;
			this.goldReward = achNode ["gold"].AsInt;
			this.isTimed = achNode ["timed"].AsBool;
			
			this.isCompleted = false;
			this._isActive = false;
			// Unrecognized or missing group strings map to Group.UNKNOWN.
			this.group = GetGroupWithGroupString ((string)achNode ["group"]);
		}

		/// <summary>
		/// Resolved from the first context's injection binder on every access rather than injected.
		/// </summary>
		public ILocalizationManager localizationManager
		{
			get
			{
				return ((MVCSContext)Context.firstContext).injectionBinder.GetInstance<ILocalizationManager>();
			}
		}

		Group GetGroupWithGroupString (string group)
		{
			if(String.Equals("use_booster",group)) {
				return Group.USE_BOOSTER;
			} else if(String.Equals("run",group)) {
				return Group.RUN;
			} else if(String.Equals("slide_below_obstacle",group)) {
				return Group.SLIDE_BELOW_OBSTACLE;
			} else if(String.Equals("jump_over_obstacle",group)) {
				return Group.JUMP_OVER_OBSTACLE;
			} else if(String.Equals("slide",group)) {
				return Group.SLIDE;
			} else if(String.Equals("jump",group)) {
				return Group.JUMP;
			} else if(String.Equals("jump_over_enemy",group)) {
				return Group.JUMP_OVER_ENEMY;
			} else if(String.Equals("double_jump_over_obstacle",group)) {
				return Group.DOUBLE_JUMP_OVER_OBSTACLE;
			} else if(String.Equals("double_jump",group)) {
				return Group.DOUBLE_JUMP;
			} else if(String.Equals("use_potion",group)) {
				return Group.USE_POTION;
			} else if(String.Equals("collect_booster",group)) {
				return Group.COLLECT_BOOSTER;
			} else if(String.Equals("collect_gold",group)) {
				return Group.COLLECT_GOLD;
			} else if(String.Equals("score_points",group)) {
				return Group.SCORE_POINTS;			
			} else if(String.Equals("escape_crow",group)) {
				return Group.ESCAPE_CROW;
			} else if(String.Equals("neutralize_enemy",group)) {
				return Group.NEUTRALIZE_ENEMY;			
			}
	
			return Group.UNKNOWN;
		}
		
		/// <summary>
		/// Restores only the count and completion flag, so the definition must already be filled
		/// in. AchievementManager does this on a clone of a catalog entry.
		/// </summary>
		public virtual void PopulateWithAchievementProgressData (AchievementProgressData achievementProgressData)
		{
			this.isCompleted = achievementProgressData.isCompleted;
			this.currentCount = achievementProgressData.currentCount;		
		}


		public virtual AchievementProgressData Serialize ()
		{
			AchievementProgressData achievementProgressData = new AchievementProgressData ();
			achievementProgressData.ID = this.ID;
			achievementProgressData.isCompleted = this.isCompleted;
			achievementProgressData.currentCount = this.currentCount;
			
			return achievementProgressData;
		}

		/// <summary>
		/// Only SINGLE_RUN achievements listen for game start, so their count restarts each run.
		/// Deactivation removes the listener whatever the scope.
		/// </summary>
		public virtual void SetActive (bool isActive)
		{
			_isActive = isActive;
			if(isActive)
			{
				if(scope == Scope.SINGLE_RUN)
				{
					gameDidStartSignal.AddListener(OnGameDidStart);
				}
			}
			else
			{
				gameDidStartSignal.RemoveListener(OnGameDidStart);
			}
		}

		/// <summary>
		/// Adds to currentCount, caps it at targetCount and completes on reaching it. Example: with
		/// target 10 and current 8, adding 5 gives 13, which is capped to 10, so isCompleted
		/// becomes true and OnComplete fires. Once completed, further calls change nothing.
		/// </summary>
		protected void IncreaseCount (int addCount)
		{
			if (isCompleted)
				return;
			
			this.currentCount += addCount;
			
			//Set the count to target count, can not exceed it.
			if (this.currentCount > this.targetCount) {
				this.currentCount = this.targetCount;
			}			
			
			if (this.currentCount == this.targetCount) {
				this.isCompleted = true;
				
				if (OnComplete != null) {
					OnComplete(this);
				}
			}
		}

		/// <summary>
		/// Only the count is reset; a completed achievement stays completed.
		/// </summary>
		void OnGameDidStart ()
		{
			if(scope == Scope.SINGLE_RUN)
			{
				currentCount = 0;
			}
		}


		/// <summary>
		/// Delegates to the typed Equals, so any non-Achievement object is unequal.
		/// </summary>
		public override bool Equals (object other)
		{
			if (other == null)
				return false;
			
			Achievement otherAchievement = other as Achievement;
			if (otherAchievement == null)
				return false;
			else
				return Equals (otherAchievement);
		}

		/// <summary>
		/// Compares ID only, matching GetHashCode, so List.Contains treats any instance with the
		/// same ID as equal.
		/// </summary>
		public bool Equals (Achievement other)
		{
			if (other == null)
				return false;
			return this.ID.Equals (other.ID);
		}
		
		public override int GetHashCode ()
		{
			return this.ID;
		}
		
		/// <summary>
		/// Orders by ID ascending, with a null other sorting before this instance. List.Sort in
		/// AchievementManager relies on this.
		/// </summary>
		public int CompareTo (Achievement other)
		{
			if (other == null)
				return 1;
			
			return this.ID.CompareTo (other.ID);
		}
		
		/// <summary>
		/// MemberwiseClone copies fields shallowly, including the injected signal references, then
		/// PostConstruct runs again on the copy.
		/// </summary>
		public object Clone ()
		{
			Achievement clonedAchievement = this.MemberwiseClone () as Achievement;
			clonedAchievement.PostConstruct ();
			
			return clonedAchievement;
		}
		
		public override string ToString ()
		{
			return "Achievement with ID: " + this.ID;
		}
	}	
}
