/*
 * Handles commands while rolling. Only Respawn leaves this state, and it leads to Run. Every other
 * event keeps Roll.
 */
using strange.extensions.injector.api;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class RollState : State
    {
        public override State.StateType type
        {
            get { return StateType.ROLL; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                case EvliyaStateController.EventType.Respawn:
                    // Respawn always ends the roll with running.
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
