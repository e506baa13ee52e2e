/*
 * Handles commands while sliding. SlideEnd leads to Run, leaving the ground to Fall, SwipeUp to
 * Jump, death to Die, and the Wingo booster to Fly. SwipeDown leads to JumpDown only when the hero
 * can jump down. SwipeRight keeps the slide but restarts startTime, and every other event keeps
 * Slide.
 */
using strange.extensions.injector.api;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class SlideState : State
    {
        [Inject]
        public GameProgressData gameProgressData { get; set; }

        /// <summary>
        /// Set when the instance is constructed and reset by a repeated SwipeRight. It is not read
        /// anywhere in this class.
        /// </summary>
        public float startTime = Time.time;

        public override State.StateType type
        {
            get { return StateType.SLIDE; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                case EvliyaStateController.EventType.SlideEnd:
                    // Ending the slide always returns the player to running.
                    newState = injectionBinder.GetInstance<RunState>();
                    break;

                case EvliyaStateController.EventType.NotOnGround:
                    newState = injectionBinder.GetInstance<FallState>();
                    break;

                case EvliyaStateController.EventType.SwipeUp:
                    newState = injectionBinder.GetInstance<JumpState>();
                    break;

                case EvliyaStateController.EventType.SwipeDown:
                    // When jumping down is not allowed, the slide simply continues.
                    if (gameProgressData.hero.CanJumpDown())
                    {
                        newState = injectionBinder.GetInstance<JumpDownState>();
                    }
                    break;

                case EvliyaStateController.EventType.PlayerLifeZero:
                    newState = injectionBinder.GetInstance<DieState>();
                    break;
                case EvliyaStateController.EventType.SwipeRight:
                    // No new state is chosen here, so the base class returns this instance. The
                    // controller then sees no change and dispatches no StateChangedSignal.
                    startTime = Time.time;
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
