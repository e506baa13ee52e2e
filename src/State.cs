/*
 * The base class for all player states. Each subclass reports its StateType and overrides
 * HandleCommand to choose the next state. It falls back to this base method for any event it does
 * not handle.
 */
using strange.extensions.injector.api;

namespace net.fendenor.mobile.evliya
{
    public abstract class State
    {
        public enum StateType
        {
            IDLE,
            RUN,
            JUMP,
            DOUBLE_JUMP,
            JUMP_DOWN,
            SLIDE,
            FALL,
            FLY,
            ROLL,
            DIE
        };

        public abstract StateType type { get; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        /// <summary>
        /// Returning the same instance means "no transition". EvliyaStateController compares the
        /// result by reference, so it dispatches nothing in that case.
        /// </summary>
        public virtual State HandleCommand(EvliyaStateController.EventType eventType)
        {
            return this;
        }
    }
}
