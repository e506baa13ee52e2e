/*
 * Shows the active timed and untimed achievements as objective rows, plus a countdown until the
 * timed set ends. Each enable starts a coroutine that refreshes the countdown about once a second
 * until the panel is disabled, and also reloads all rows. An achievements reload signal reloads
 * the rows as well, for as long as the panel exists.
 */
using net.fendenor.mobile.evliya;
using net.fendenor.mobile.localization;
using strange.extensions.mediation.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class ObjectivesPanel : View
    {
        public Text remainingTimeText;
        /// <summary>
        /// Optional. When set, it is passed to every row so in-run distance and score are added to
        /// progress; when null, rows show only stored progress.
        /// </summary>
        public GameProgressData gameProgressData;
        public List<Objective> timedAchievementObjects = new List<Objective>();
        public List<Objective> untimedAchievementObjects = new List<Objective>();

        [Inject]
        public AchievementManager achievementManager { get; set; }
        [Inject]
        public ILocalizationManager localizationManager { get; set; }
        [Inject]
        public ObjectiveIconLoader objectiveIconLoader { get; set; }
        [Inject]
        public AchievementsReloadedSignal achievementsReloadedSignal { get; set; }

        /// <summary>
        /// Set on disable to end the countdown loop; cleared on enable before a new loop starts.
        /// </summary>
        bool _isHidden;

        protected override void Start()
        {
            base.Start();
            achievementsReloadedSignal.AddListener(OnAchievementReload);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            achievementsReloadedSignal.RemoveListener(OnAchievementReload);
        }

        void OnEnable()
        {
            _isHidden = false;
            StartCoroutine(TimedAchievementCounter());
            ReloadObjectives();
        }

        void OnDisable()
        {
            _isHidden = true;
        }

        IEnumerator TimedAchievementCounter()
        {
            SetRemainingTime();
            float timePassed = 0;
            while (!_isHidden)
            {
                // The text changes once more than one second has built up. The frame that updates
                // adds no time, so refreshes come slightly more than a second apart.
                if (timePassed > 1)
                {
                    SetRemainingTime();
                    timePassed = 0;
                }
                else
                {
                    timePassed += Time.unscaledDeltaTime;
                }

                yield return null;
            }
        }

        public void ReloadObjectives()
        {
            SetTimedAchievementObjects();
            SetUntimedAchievementObjects();
        }

        void SetRemainingTime()
        {
            TimeSpan remainingTime = achievementManager.TimeRemainingForTimedAchievements();
            // TimeSpan.Hours excludes whole days, so 1 day 2 hours 5 minutes shows as "02:05:00".
            remainingTimeText.text = String.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
        }

        void SetTimedAchievementObjects()
        {
            List<Achievement> timedAchievements = achievementManager.activeTimedAchievements;
            // Achievements and rows are paired by index up to the shorter list. Extra achievements
            // are not shown, and extra rows keep whatever they showed before.
            for (int i = 0; i < timedAchievements.Count && i < timedAchievementObjects.Count; i++)
            {
                Achievement achievement = timedAchievements[i];
                timedAchievementObjects[i].SetObjectiveAchievement(achievement, localizationManager, objectiveIconLoader.GetAchievementIcon(achievement.group),gameProgressData);
            }
        }

        void SetUntimedAchievementObjects()
        {
            List<Achievement> untimedAchievements = achievementManager.activeUntimedAchievements;
            for(int i = 0; i < untimedAchievements.Count && i < untimedAchievementObjects.Count; ++i)
            {
                Achievement achievement = untimedAchievements[i];
                untimedAchievementObjects[i].SetObjectiveAchievement(achievement, localizationManager, objectiveIconLoader.GetAchievementIcon(achievement.group), gameProgressData);
            }
        }

        private void OnAchievementReload()
        {
            ReloadObjectives();
        }
    }
}
