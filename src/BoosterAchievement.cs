/*
 * Counts booster events that match a booster type and an action, both read from JSON.
 * PopulateWithJSON sets the type and the action. SetActive subscribes to the two injected booster
 * signals or unsubscribes from them. Each handler adds one to the count only when the dispatched
 * booster's type equals the configured type and the action fits. Activation signals count toward
 * USE and collection signals count toward COLLECT.
 */
using strange.extensions.signal.impl;

namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// Counts booster activations (USE) or pickups (COLLECT) of the type in the "object" value read
    /// from JSON.
    /// </summary>
    public class BoosterAchievement : Achievement
    {
        [Inject] public BoosterActivatedSignal boosterActivatedSignal { get; set; }
        [Inject] public BoosterCollectedSignal boosterCollectedSignal { get; set; }

        public Collectible.Type type { get; protected set; }

        public override void PopulateWithJSON(SimpleJSON.JSONNode achNode)
        {
            base.PopulateWithJSON(achNode);

            // An object string not listed here leaves type at whatever value it already held.
            if (achNode["object"].Value.Equals("magnet"))
                type = Collectible.Type.MAGNET;
            else if (achNode["object"].Value.Equals("wingo"))
                type = Collectible.Type.WINGO;
            else if (achNode["object"].Value.Equals("2x_score"))
                type = Collectible.Type.DOUBLE_SCORE;
            else if (achNode["object"].Value.Equals("roll"))
                type = Collectible.Type.ROLL;
            else if (achNode["object"].Value.Equals("shield"))
                type = Collectible.Type.SHIELD;
            else if (achNode["object"].Value.Equals("axe"))
                type = Collectible.Type.GOLDEN_AXE;

            // Any action string other than use or collect leaves action at its prior value.
            if (achNode["action"].Value.Equals("use"))
                action = Achievement.Action.USE;
            else if (achNode["action"].Value.Equals("collect"))
                action = Achievement.Action.COLLECT;
        }

        public Action action { get; protected set; }

        public override void SetActive(bool isActive)
        {
            // The base class handles its own activation first, and then this achievement's signal
            // listeners are attached or detached.
            base.SetActive(isActive);
            if (isActive)
            {
                boosterActivatedSignal.AddListener(OnBoosterActivated);
                boosterCollectedSignal.AddListener(OnBoosterCollected);
            }
            else
            {
                boosterActivatedSignal.RemoveListener(OnBoosterActivated);
                boosterCollectedSignal.RemoveListener(OnBoosterCollected);
            }
        }

        /// <summary>
        /// When the achievement is garbage collected, the finalizer detaches the activation
        /// handler.
        /// </summary>
        ~BoosterAchievement()
        {
            boosterActivatedSignal.RemoveListener(OnBoosterActivated);
        }

        void OnBoosterActivated (BoosterBehaviour.ActiveBooster activeBooster)
        {
            // Example: with action USE and type MAGNET, each activated magnet adds one, and an
            // activated shield adds nothing.
            if (action == Action.USE && type == activeBooster.type)
            {
                IncreaseCount (1);
            }
        }

        void OnBoosterCollected (BoosterBehaviour.ActiveBooster activeBooster)
        {
            if (action == Action.COLLECT && type == activeBooster.type)
            {
                IncreaseCount (1);
            }
        }
    }
}
