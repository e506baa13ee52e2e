/*
 * Handles commands while the player is dead. Respawn returns the player to running. Roll leads to
 * rolling only when the hero has a roll booster. Every other event keeps this state.
 */
using strange.extensions.injector.api;

namespace net.fendenor.mobile.evliya
{
    public class DieState : State
    {
        [Inject]
        public GameProgressData gameProgressData { get; set; }

        public override State.StateType type
        {
            get { return StateType.DIE; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                case EvliyaStateController.EventType.Respawn:
                    // Respawn always leads to running, whether or not a booster is held.
                    newState = injectionBinder.GetInstance<RunState>();
                    break;

                case EvliyaStateController.EventType.Roll:
                    // Without a roll booster, newState stays null and the base class returns this
                    // state, so the player remains dead.
                    if (gameProgressData.hero.HasRollBooster())
                    {
                        newState = injectionBinder.GetInstance<RollState>();
                    }
                    break;
            }

            // If there is no state change yet, delegate to the base class
            if (newState == null)
            {
                newState = base.HandleCommand(eventType);
            }

            return newState;
        }
    }
}
