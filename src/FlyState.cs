/*
 * Handles commands while flying with the Wingo booster. Only WingoBoosterOver leaves this state,
 * and it leads to Fall. Every other event, PlayerLifeZero included, keeps Fly.
 */
using strange.extensions.injector.api;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class FlyState : State
    {
        public override State.StateType type
        {
            get { return StateType.FLY; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                case EvliyaStateController.EventType.WingoBoosterOver:
                    // Ending the booster always leads to Fall, even if the player is already
                    // grounded. A later OnGround event then changes Fall to Run.
                    newState = injectionBinder.GetInstance<FallState>();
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
