/*
 * Shows objectives during a run by fading a panel in and out, one objective at a time. On the
 * game-start signal it walks the active untimed achievements that are not yet completed, then
 * destroys the objective panel. Completed achievements are queued and played on a second panel,
 * with only one such chain running at a time. Each step fades for animationDuration seconds, and a
 * delay coroutine starts the next one second after that, so steps never overlap.
 */
using strange.extensions.mediation.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class InGameObjective : View
	{
		public Objective objectiveObject = null;
		public Objective completedObjectiveObject = null;
		CanvasGroup objectiveCanvasGroup;
		CanvasGroup completedObjecticeCanvasGroup;
		int animationDuration;

		List<Achievement> completedAnimationAchievements;
		bool isCompletedAchievementAnimationRunning;
		bool isGameStarted;

        [Inject]
        public AchievementCompletedSignal achievementCompletedSignal { get; set; }

        [Inject]
        public AchievementManager achievementManager { get; set; }

        [Inject]
        public ObjectiveIconLoader objectiveIconLoader { get; set; }

        [Inject]
        public net.fendenor.mobile.localization.ILocalizationManager localizationManager { get; set; }

        [Inject]
        public GameDidStartSignal gameDidStartSignal { get; set; }

        [Inject]
        public GameProgressData gameProgressData { get; set; }

		protected override void Start ()
		{
			base.Start ();
			achievementCompletedSignal.AddListener (OnAchievementComplete);
			gameDidStartSignal.AddListener (OnGameStart);
			isCompletedAchievementAnimationRunning = false;
			completedAnimationAchievements = new List<Achievement> ();
			// Each objective fades for 4 seconds, and the next one starts after 5.
			animationDuration = 4;
			objectiveCanvasGroup = objectiveObject.GetComponent<CanvasGroup>();
			completedObjecticeCanvasGroup = completedObjectiveObject.GetComponent<CanvasGroup>();
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			achievementCompletedSignal.RemoveListener (OnAchievementComplete);
			gameDidStartSignal.RemoveListener (OnGameStart);
		}
		
		void OnGameStart ()
		{
			isGameStarted = true;
			AnimateCurrentObjectives ();
			// Achievements completed before the start were only queued; they play now.
			if (completedAnimationAchievements.Count > 0) 
			{
				AnimateCompletedObjectives ();
			}
		}

		void OnAchievementComplete (Achievement achievement)
		{
			// Queued even before the game starts or while a chain runs. A running chain reads this
			// same list and compares its index with Count at each step, so late additions are
			// still shown.
			completedAnimationAchievements.Add (achievement);
			AnimateCompletedObjectives ();
		}

		void AnimateCompletedObjectives ()
		{
			// The flag allows only one completed-objective chain at a time.
			if (isGameStarted && !isCompletedAchievementAnimationRunning) 
			{
				isCompletedAchievementAnimationRunning = true;
				AnimateObjectives (completedAnimationAchievements, 0, true);
			}
		}

		void AnimateCurrentObjectives ()
		{
			List<Achievement> currentObjectives = new List<Achievement> ();
			foreach (Achievement achievement in achievementManager.activeUntimedAchievements) 
			{
				if(!achievement.isCompleted)
				{
					currentObjectives.Add(achievement);
				}
			}
			AnimateObjectives (currentObjectives, 0, false);
		}

		void AnimateObjectives (List<Achievement> currentObjectives, int index, bool isAchievementCompleted)
		{
			if (index < currentObjectives.Count) 
			{
				AnimateObjective (currentObjectives[index], animationDuration, isAchievementCompleted);
				// Recursion through the delay: item index shows now, and item index + 1 follows
				// after duration + 1 seconds.
				StartCoroutine (DelayAnimation (animationDuration + 1, () => 
				{
					AnimateObjectives (currentObjectives, index + 1, isAchievementCompleted);
				}));
			} 
			else 
			{
				if(isAchievementCompleted)
				{
					isCompletedAchievementAnimationRunning = false;
					// Cleared only after the whole queue has played, so each queued achievement
					// appears once.
					completedAnimationAchievements.Clear();
				}
				else
				{
					// The current-objectives panel is used once per run and destroyed after its
					// last item.
					Destroy(objectiveObject.gameObject);
				}
			}
		}

		void AnimateObjective (Achievement achievement, int duration, bool isAchievementCompleted)
		{
			if (isAchievementCompleted) 
			{
				completedObjectiveObject.SetObjectiveAchievement (achievement, localizationManager, objectiveIconLoader.GetAchievementIcon(achievement.group), gameProgressData);
			} 
			else 
			{
				objectiveObject.SetObjectiveAchievement (achievement, localizationManager, objectiveIconLoader.GetAchievementIcon(achievement.group), gameProgressData);
			}
			StartCoroutine (FadeAnimation (duration, isAchievementCompleted));
		}
		
		IEnumerator DelayAnimation (int delayDuration, Action callback)
		{
			yield return new WaitForSeconds (delayDuration);
			callback ();
		}

		IEnumerator FadeAnimation (int duration, bool isAchievementCompleted)
		{
			CanvasGroup tempCanvasGroup;
			if (isAchievementCompleted) 
			{
				tempCanvasGroup = completedObjecticeCanvasGroup;
				tempCanvasGroup.gameObject.SetActive(true);
			}
			else 
			{
				tempCanvasGroup = objectiveCanvasGroup;
			}
			float currentDuration = 0;
			float alphaValue = 0;
			// Integer division: a duration of 4 gives 2, and a duration of 5 also gives 2.
			float halfDuration = duration / 2;
			while (currentDuration <= duration) 
			{
				currentDuration += Time.deltaTime;
				if(currentDuration < halfDuration)
				{
					// Alpha rises, then falls: with duration 4, t = 1 gives 0.5, t = 2 gives 1 and
					// t = 3 gives 0.5.
					alphaValue = currentDuration / halfDuration;
				}
				else
				{
					alphaValue = 1 - ((currentDuration - halfDuration) / halfDuration);
				}
				tempCanvasGroup.alpha = alphaValue;
				yield return null;
			}
			// The last frame can pass the duration and give a slightly negative alpha, so the
			// alpha is set to 0 here.
			tempCanvasGroup.alpha = 0;
			if(isAchievementCompleted)
			{
				tempCanvasGroup.gameObject.SetActive(false);
			}
		}
	}
}
