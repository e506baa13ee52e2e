namespace net.fendenor.mobile.evliya
{
    /// <summary>
    /// This is the initial state; only GameStart leaves it.
    /// </summary>
    public class IdleState : State
    {
        public override State.StateType type
        {
            get { return StateType.IDLE; }
        }

        public override State HandleCommand(net.fendenor.mobile.evliya.EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                // set a new state
                case net.fendenor.mobile.evliya.EvliyaStateController.EventType.GameStart:
                    newState = injectionBinder.GetInstance<RunState>();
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
