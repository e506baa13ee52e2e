/*
 * Handles commands while the player is falling. Landing leads to Run, death leads to Die, and the
 * Wingo booster leads to Fly. SwipeUp starts a double jump only when the fall directly followed a
 * single jump.
 */
using strange.extensions.injector.api;

namespace net.fendenor.mobile.evliya
{
    public class FallState : State
    {
        [Inject]
        public IStateController stateController { get; set; }

        public override State.StateType type
        {
            get { return StateType.FALL; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                case EvliyaStateController.EventType.SwipeUp:
                    // previousState is the state before this fall. Run→Jump→Fall allows a double
                    // jump. Run→Fall, from walking off a ledge, does not, and neither does
                    // DoubleJump→Fall. previousState cannot be null here, because Fall is only
                    // entered through a transition.
                    if (stateController.previousState.type == StateType.JUMP)
                    {
                        newState = injectionBinder.GetInstance<DoubleJumpState>();
                    }
                    break;

                case EvliyaStateController.EventType.OnGround:
                    // Touching the ground always ends the fall with running.
                    newState = injectionBinder.GetInstance<RunState>();
                    break;

                case EvliyaStateController.EventType.PlayerLifeZero:
                    newState = injectionBinder.GetInstance<DieState>();
                    break;

                case EvliyaStateController.EventType.WingoBoosterTaken:
                    newState = injectionBinder.GetInstance<FlyState>();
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
