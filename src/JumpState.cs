/*
 * Handles commands during a single jump. SwipeUp leads to a double jump, negative vertical
 * velocity to Fall, death to Die, and the Wingo booster to Fly. Every other event keeps Jump.
 * OnGround is not handled here, so landing normally passes through Fall first.
 */
namespace net.fendenor.mobile.evliya
{
    public class JumpState : State
    {
        public override State.StateType type
        {
            get { return StateType.JUMP; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                case EvliyaStateController.EventType.SwipeUp:
                    // The second swipe up is allowed straight from Jump. From Fall it is allowed
                    // only when the previous state was Jump.
                    newState = injectionBinder.GetInstance<DoubleJumpState>();
                    break;
                
                case EvliyaStateController.EventType.VelocityBelowZero:
                    // At the top of the arc the jump becomes a fall. FallState then sees Jump as
                    // previousState, so a double jump is still possible.
                    newState = injectionBinder.GetInstance<FallState>();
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
