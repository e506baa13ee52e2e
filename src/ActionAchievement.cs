/*
 * Achievement that counts player actions matching an Action and Target pair parsed from JSON.
 * While active it listens to six gameplay signals. Each handler checks the configured action, and
 * the target where relevant, before feeding IncreaseCount. SetActive adds or removes all six
 * listeners along with the base game-start listener, and the finalizer removes them again.
 */
using System;

using SimpleJSON;

namespace net.fendenor.mobile.evliya
{
	
	public class ActionAchievement : Achievement
	{
		public ActionAchievement ()
		{
		}

		[Inject]
		public PlayerDidPerformActionSignal playerDidPerformActionSignal {get; set;}

		[Inject]
		public CollectibleCollectedSignal collectibleCollectedSignal {get; set;}

		[Inject]
		public PotionUsedSignal potionUsedSignal {get; set;}

		[Inject]
		public EscapedCrowSignal escapedCrowSignal {get; set;}

		[Inject]
		public PlayerDidScoreSignal playerDidScoreSignal {get; set;}

		[Inject]
		public PlayerDidScoreAchievementSignal playerDidScoreAchievementSignal {get; set;}



		public Action action {get; protected set;}
		public Target target {get; protected set;}
		
		/// <summary>
		/// Unrecognized or missing strings leave the property at its enum default, the first member
		/// (RUN, POTION). RUN and JUMP_DOWN have no string mapping here.
		/// </summary>
		public override void PopulateWithJSON (JSONNode achNode)
		{
			base.PopulateWithJSON (achNode);
			
			if (achNode ["action"].Value.Equals ("slide")) {
				this.action = Action.SLIDE;
			} else if (achNode ["action"].Value.Equals ("jump")) {
				this.action = Action.JUMP;
			} else if (achNode ["action"].Value.Equals ("double_jump")) {
				this.action = Action.DOUBLE_JUMP;				
			} else if (achNode ["action"].Value.Equals ("collect")) {
				this.action = Action.COLLECT;	
			} else if (achNode ["action"].Value.Equals ("score")) {
				this.action = Action.SCORE;	
			} else if (achNode ["action"].Value.Equals ("use")) {
				this.action = Action.USE;
			} else if (achNode ["action"].Value.Equals ("escape")) {
				this.action = Action.ESCAPE;				
			}
			
			if (achNode ["target"].Value.Equals ("none")) {
				this.target = Target.NONE;
			} else if (achNode ["target"].Value.Equals ("obstacle")) {
				this.target = Target.OBSTACLE;
			} else if (achNode ["target"].Value.Equals ("enemy")) {
				this.target = Target.ENEMY;
			} else if (achNode ["target"].Value.Equals ("potion")) {
				this.target = Target.POTION;
			} else if (achNode ["target"].Value.Equals ("crow")) {
				this.target = Target.CROW;
			}
		}
		
		public override void SetActive (bool isActive)
		{
			base.SetActive (isActive);
			
			if (isActive)
			{
				playerDidPerformActionSignal.AddListener(OnAction);
				collectibleCollectedSignal.AddListener(OnCollect);
				potionUsedSignal.AddListener(OnPotionUse);
				escapedCrowSignal.AddListener(OnEscapeCrow);
				playerDidScoreSignal.AddListener(OnPlayerScore);
				playerDidScoreAchievementSignal.AddListener(OnPlayerScoreAchievement);
			}
			else
			{
				playerDidPerformActionSignal.RemoveListener(OnAction);
				collectibleCollectedSignal.RemoveListener(OnCollect);
				potionUsedSignal.RemoveListener(OnPotionUse);
				escapedCrowSignal.RemoveListener(OnEscapeCrow);
				playerDidScoreSignal.RemoveListener(OnPlayerScore);
				playerDidScoreAchievementSignal.RemoveListener(OnPlayerScoreAchievement);
			}
		}
		
		 ~ActionAchievement ()
		{
			playerDidPerformActionSignal.RemoveListener(OnAction);
			collectibleCollectedSignal.RemoveListener(OnCollect);
			potionUsedSignal.RemoveListener(OnPotionUse);
			escapedCrowSignal.RemoveListener(OnEscapeCrow);
			playerDidScoreSignal.RemoveListener(OnPlayerScore);
			playerDidScoreAchievementSignal.RemoveListener(OnPlayerScoreAchievement);
		}
		
		/// <summary>
		/// Counts one per signal, only when both the action and the target equal the configured
		/// pair.
		/// </summary>
		void OnAction (Action action, Target target)
		{
			if (this.action == action && this.target == target) {
				IncreaseCount (1);		
			}
		}
		
		/// <summary>
		/// Counts each collected coin for any COLLECT achievement, whatever its target.
		/// </summary>
		void OnCollect (Collectible collectible)
		{
			if (this.action == Action.COLLECT && collectible.type == Collectible.Type.COIN) {
				IncreaseCount (1);
			}
		}
		
		/// <summary>
		/// Adds the reported potion count, so one signal can add several.
		/// </summary>
		void OnPotionUse (int usedPotionCount)
		{
			if (this.action == Action.USE && this.target == Target.POTION) {
				IncreaseCount (usedPotionCount);
			}			
		}
		
		void OnEscapeCrow ()
		{
			if (this.action == Action.ESCAPE && this.target == Target.CROW ) {
				IncreaseCount (1);
			}			
		}
		
		/// <summary>
		/// Adds the score value itself, so targetCount is measured in points.
		/// </summary>
		void OnPlayerScore (int score)
		{
			if (this.action == Action.SCORE) {
				IncreaseCount (score);
			}
		}

		/// <summary>
		/// Adds only when the score would reach the target, so partial scores never build up
		/// through this signal. Example: with target 1000 and current 400, a score of 700 gives
		/// 1100, so it is added and capped at 1000 to complete; a score of 500 gives 900 and is
		/// ignored.
		/// </summary>
		void OnPlayerScoreAchievement (int score)
		{
			if(action == Action.SCORE)
			{
				if(currentCount + score >= targetCount)
				{
					IncreaseCount(score);
				}
			}
		}
	}
}
