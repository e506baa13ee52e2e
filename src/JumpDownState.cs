/*
 * Handles commands while dropping down through a platform. Landing leads to Run and death leads to
 * Die. Every other event keeps this state, so the jump down cannot be cancelled partway.
 */
namespace net.fendenor.mobile.evliya
{
    public class JumpDownState : State
    {
        public override State.StateType type
        {
            get { return StateType.JUMP_DOWN; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                // Landing is the only normal exit from a jump down.
                case EvliyaStateController.EventType.OnGround:
                    newState = injectionBinder.GetInstance<RunState>();
                    break;

                case EvliyaStateController.EventType.PlayerLifeZero:
                    newState = injectionBinder.GetInstance<DieState>();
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
