/*
 * Handles commands while running. SwipeUp leads to Jump, leaving the ground to Fall, death to Die,
 * SwipeRight to Slide, and the Wingo booster to Fly. SwipeDown leads to JumpDown only when the
 * hero reports it can jump down. Every other event keeps Run.
 */
using strange.extensions.injector.api;

namespace net.fendenor.mobile.evliya
{
    public class RunState : State
    {
        [Inject]
        public GameProgressData gameProgressData { get; set; }

        public override State.StateType type
        {
            get { return StateType.RUN; }
        }

        public override State HandleCommand(EvliyaStateController.EventType eventType)
        {
            State newState = null;

            switch (eventType)
            {
                case EvliyaStateController.EventType.SwipeUp:
                    // A jump starts only from a swipe. A tap is not handled here.
                    newState = injectionBinder.GetInstance<JumpState>();
                    break;

                case EvliyaStateController.EventType.NotOnGround:
                    // Leaving the ground without a jump, such as running off an edge, counts as a
                    // fall. FallState then sees Run as previousState and refuses a double jump.
                    newState = injectionBinder.GetInstance<FallState>();
                    break;

                case EvliyaStateController.EventType.PlayerLifeZero:
                    newState = injectionBinder.GetInstance<DieState>();
                    break;

                case EvliyaStateController.EventType.SwipeDown:
                    // When the hero cannot jump down, newState stays null and the base class keeps
                    // Run.
                    if (gameProgressData.hero.CanJumpDown())
                    {
                        newState = injectionBinder.GetInstance<JumpDownState>();
                    }
                    break;

                case EvliyaStateController.EventType.SwipeRight:
                    // SwipeRight always starts a slide from a run.
                    newState = injectionBinder.GetInstance<SlideState>();
                    break;
                case EvliyaStateController.EventType.WingoBoosterTaken:
                    // Picking up the Wingo booster leads straight to Fly.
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
