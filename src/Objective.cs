/*
 * Fills one objective row from an achievement: the localized description, icon, progress bar,
 * "count / target" text, completed styling and a reward badge showing either potions or gold. When
 * in-run data is given, distance achievements add the meters run and score achievements add the
 * current score to the stored count, so the row can show progress not yet saved.
 */
using net.fendenor.mobile.localization;
using System;
using net.fendenor.mobile.evliya;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
    public class Objective : strange.extensions.mediation.impl.View
    {
        public Image icon;
        public Text description;
        public Text progressText;
        public ProgressBar progressBar;
        public GameObject check;
        public GameObject completedBackground;
        public ObjectiveGift gift;
        public Sprite goldIcon, potionIcon;

        public virtual void SetObjectiveAchievement(Achievement achievement, ILocalizationManager localizationManager, Sprite iconSprite, GameProgressData gameProgressData)
        {
            description.text = localizationManager.GetLocalizedString(achievement.description);
            icon.sprite = iconSprite;
            // Stored progress is clamped to 0..targetCount before in-run values are added, so the
            // sum can pass the target. Example: currentCount 30, targetCount 100 and metersRun 20
            // give 50, a half-full bar and "50 / 100".
            float count = Mathf.Clamp(achievement.currentCount,0,achievement.targetCount);

            // If the achievement is metter or score, add the current game progress
            if (gameProgressData != null)
            {
                if (achievement is DistanceAchievement)
                    count += gameProgressData.metersRun;
                else if (achievement is ActionAchievement && (achievement as ActionAchievement).action == Achievement.Action.SCORE)
                    count += gameProgressData.currentScore;
            }

            // A completed achievement shows a full bar whatever the count.
            progressBar.SetProgress(achievement.isCompleted ? 1 : count / achievement.targetCount);
            progressText.text = (count).ToString() + " / " + achievement.targetCount.ToString();
            check.SetActive(achievement.isCompleted);
            completedBackground.SetActive(achievement.isCompleted);
            progressText.gameObject.SetActive(!achievement.isCompleted);
            gift.gameObject.SetActive(!achievement.isCompleted);

            SetObjectiveReward(achievement.lifeWaterReward, achievement.goldReward);
        }

        /// <summary>
        /// Shows the gift with a full bar and no check mark, and leaves the other elements as they
        /// were.
        /// </summary>
        public void SetObjectiveForCompletedAchiement(int potionAmount, int goldAmount)
        {
            gift.gameObject.SetActive(true);
            check.SetActive(false);
            progressBar.SetProgress(1);
            SetObjectiveReward(potionAmount, goldAmount);
        }


        public void SetObjectActivity(bool isActive)
        {
          gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Potions take priority: any non-zero potion amount shows a potion gift and drops the gold
        /// amount, e.g. (5, 100) shows 5 potions.
        /// </summary>
        void SetObjectiveReward(int potionAmount, int goldAmount)
        {
            if (potionAmount == 0)
            {
                gift.type = ObjectiveGift.Type.GOLD;
                gift.amount = goldAmount; // Gold
                gift.amountText.text = goldAmount.ToString();
                gift.icon.sprite = goldIcon;
            }
            else
            {
                gift.type = ObjectiveGift.Type.POTION;
                gift.amount = potionAmount;
                gift.amountText.text = potionAmount.ToString();
                gift.icon.sprite = potionIcon;
            }
        }
    }
}
