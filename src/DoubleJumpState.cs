/*
 * Handles commands during a double jump. Falling velocity leads to Fall, death leads to Die, and
 * collecting the Wingo booster leads to Fly. Every other event keeps this state, including
 * SwipeUp, so a third jump cannot start from here.
 */
namespace net.fendenor.mobile.evliya
{
    public class DoubleJumpState : State
    {
        public override State.StateType type
        {
            get { return StateType.DOUBLE_JUMP; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                case EvliyaStateController.EventType.VelocityBelowZero:
                    // Once the vertical velocity turns negative, the double jump becomes a fall.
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
