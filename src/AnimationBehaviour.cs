/*
 * Turns state-change signals into Animator parameter changes for the character. Awake subscribes
 * to the injected state signal and caches the Animator on the same GameObject, and OnDestroy
 * unsubscribes. Each change reads the controller's previousState as well as the new state. Leaving
 * SLIDE clears sliding. Returning to RUN from DIE or ROLL clears the boolean parameters and fires
 * Respawn before running is set again.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class AnimationBehaviour : View
    {
        [Inject]
        public StateChangedSignal stateChangedSignal { get; set; }

        [Inject]
        public IStateController stateController { get; set; }

        public Animator animator { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            stateChangedSignal.AddListener(OnStateChange);
            animator = GetComponent<Animator>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            stateChangedSignal.RemoveListener(OnStateChange);
        }

        private void OnStateChange(State newState)
        {
            // This runs before the switch for every new state, so SLIDE to SLIDE clears isSliding
            // and then sets it true again.
            if (stateController.previousState.type == State.StateType.SLIDE)
            {
                animator.SetBool("isSliding", false);
            }

            switch (newState.type)
            {
                case State.StateType.IDLE:
                    animator.SetBool("isRunning", false);
                    break;
                case State.StateType.RUN:
                    if (stateController.previousState.type == State.StateType.DIE ||
                        stateController.previousState.type == State.StateType.ROLL)
                    {
                        ResetMachanimState();
                        animator.SetTrigger("Respawn");
                    }
                    animator.SetBool("isRunning", true);
                    animator.SetBool("isJumping", false);
                    animator.SetBool("isFalling", false);
                    break;
                case State.StateType.JUMP:
                    animator.SetBool("isJumping", true);
                    animator.SetTrigger("Jump");
                    break;
                case State.StateType.DOUBLE_JUMP:
                    // A second jump only fires the trigger, because isJumping is still true from
                    // the JUMP state that came before it.
                    animator.SetTrigger("Jump");
                    break;
                case State.StateType.JUMP_DOWN:
                    animator.SetBool("isFalling", true);
                    break;
                case State.StateType.SLIDE:
                    animator.SetBool("isSliding", true);
                    break;
                case State.StateType.FLY:
                    animator.SetBool("isFlying", true);
                    break;
                case State.StateType.FALL:
                    animator.SetBool("isFlying", false);
                    animator.SetBool("isFalling", true);
                    break;
                case State.StateType.ROLL:
                    // All booleans are cleared first, so a roll starts from a clean parameter set
                    // even if dead or falling flags were still on.
                    ResetMachanimState();
                    animator.SetTrigger("Roll");
                    break;
                case State.StateType.DIE:
                    // isDead stays true until a later RUN that follows DIE calls
                    // ResetMachanimState.
                    animator.SetBool("isDead", true);
                    break;
            }
        }

        // Fixing machanim issue
        private void ResetMachanimState()
        {
            // Clears seven booleans; isFlying is not among them and is only cleared by the FALL
            // state.
            animator.SetBool("isFalling", false);
            animator.SetBool("isRunning", false);
            animator.SetBool("isJumping", false);
            animator.SetBool("isDead", false);
            animator.SetBool("didHitObstacle", false);
            animator.SetBool("didHitEnemy", false);
            animator.SetBool("isSliding", false);
        }
    }
}
