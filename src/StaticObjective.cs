/*
 * Objective row with a fixed target: after the base class fills it from the achievement, the gift
 * is hidden and the description font is chosen by text length.
 */
namespace net.fendenor.mobile.evliya
{
    using UnityEngine;
    using UnityEngine.UI;
    using net.fendenor.mobile.localization;

    public class StaticObjective : Objective
    {

        [Inject]
        public FontManager fontManager { get; set; }

        public override void SetObjectiveAchievement(Achievement achievement, ILocalizationManager localizationManager, Sprite iconSprite, GameProgressData gameProgressData)
        {
            base.SetObjectiveAchievement(achievement, localizationManager, iconSprite, gameProgressData);

            gift.gameObject.SetActive(false);

            // Over 30 characters uses the mid font: 31 characters gets midFont, exactly 30 gets
            // bigFont.
            if (description.text.Length > 30)
            {
              description.font = fontManager.midFont;
            }
            else
            {
              description.font = fontManager.bigFont;
            }
        }

    }
}
