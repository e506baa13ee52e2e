/*
 * Throws axes from the shoot point in response to taps, within a cooldown. A tap that passes the
 * checks starts the "Fire" animation, sets isThrowing, locks canThrowAxe, and schedules
 * ThrowIntervalOver. Shoot then takes an axe from the pool and launches it only while isThrowing
 * is set, and clears that flag. When the state changes to Jump, to Slide, or to Fall straight
 * after Run or Slide, a pending throw is fired at once and the cooldown ends early. Die drops a
 * pending throw. The signal subscriptions made in Awake are undone in OnDestroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class ShootBehaviour : View
    {
        [Inject]
        public StateChangedSignal stateChangedSignal { get; set; }

        [Inject]
        public IStateController stateController { get; set; }

        [Inject]
        public IObjectPool<Axe> axePool { get; set; }

        [Inject]
        public TapSignal tapSignal { get; set; }

        [Inject]
        public GameProgressData gameProgressData { get; set; }

        [Inject]
        public CharacterManager characterManager { get; set; }

        /// <summary>
        /// This is the cooldown gate. It is cleared by a successful tap, and set again by
        /// ThrowIntervalOver, an interrupted throw or death.
        /// </summary>
        public bool canThrowAxe { get; private set; }
        /// <summary>
        /// True from an accepted tap until an axe is actually launched or death cancels the throw.
        /// </summary>
        public bool isThrowing { get; private set; }
        [HideInInspector] public Collider2D shooterInteractorCollider;
        /// <summary>
        /// Copied onto each axe in Shoot, so changing it affects only later throws.
        /// </summary>
        public bool shootGoldenAxe;

        /// <summary>
        /// Base cooldown in seconds. OnTap shortens it as the player speed ratio grows.
        /// </summary>
        public float throwInterval;

        public AudioClip throwClip;

        private Transform _shootPointTransform;
        private AnimationBehaviour _animationScript;

        protected override void Awake()
        {
            base.Awake();
            stateChangedSignal.AddListener(OnStateChange);
            tapSignal.AddListener(OnTap);

            _shootPointTransform = GetComponentInChildren<ShootPoint>().transform;

            _animationScript = GetComponent<AnimationBehaviour>();

            canThrowAxe = true;
            isThrowing = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            stateChangedSignal.RemoveListener(OnStateChange);
            tapSignal.RemoveListener(OnTap);
        }

        public void Shoot()
        {
            // Does nothing unless a tap armed a throw, so calling it a second time launches no
            // second axe.
            if (isThrowing)
            {
                Axe axe = axePool.GetReusable();

                axe.defaultDamage = characterManager.currentCharacter.axe.currentValue;
                // Damage is set explicitly because the isGolden setter recalculates damage only
                // when the flag changes. A pooled axe is already non-golden, so assigning false
                // would leave damage untouched.
                axe.damage = axe.defaultDamage;
                // Golden adds 10 on top of the defaultDamage just set. With a character axe value
                // of 20, damage becomes 30.
                axe.isGolden = shootGoldenAxe;
                // The current player speed is passed as the initial speed. For an Axe, that speed
                // is added to its own flight speed.
                axe.OnThrow(shooterInteractorCollider, gameProgressData.playerSpeed);

                var axeTransform = axe.transform;
                axeTransform.position = _shootPointTransform.position;
                audio.PlayOneShot(throwClip);

                isThrowing = false;
            }
        }

        private void OnTap()
        {
            // Taps are ignored during cooldown and while dead, flying or rolling.
            if (canThrowAxe &&
                stateController.currentState.type != State.StateType.DIE &&
                stateController.currentState.type != State.StateType.FLY &&
                stateController.currentState.type != State.StateType.ROLL)
            {
                _animationScript.animator.SetTrigger("Fire");

                isThrowing = true;
                canThrowAxe = false;
                // The method is named by string, so renaming ThrowIntervalOver silently breaks the
                // cooldown. The delay is throwInterval minus 0.1 s per unit the ratio is above 1.
                // With throwInterval 1 and ratio 2, the cooldown is 0.9 s. With ratio 1, it is the
                // full 1 s.
                Invoke("ThrowIntervalOver", throwInterval - 0.1f*(gameProgressData.playerSpeedIncreaseRatio - 1));
            }
        }

        /// <summary>
        /// Launches a throw that was armed but not yet fired, then ends the cooldown at once and
        /// drops the scheduled reset.
        /// </summary>
        private void ThrowAxeIfInterrupted()
        {
            if (isThrowing)
            {
                Shoot();
                canThrowAxe = true;
                CancelInvoke("ThrowIntervalOver");
            }
        }

        private void ThrowIntervalOver()
        {
            canThrowAxe = true;
        }

        private void OnStateChange(State newState)
        {
            switch (newState.type)
            {
                case State.StateType.JUMP:
                    this.ThrowAxeIfInterrupted();
                    break;

                case State.StateType.SLIDE:
                    this.ThrowAxeIfInterrupted();
                    break;

                case State.StateType.FALL:
                    //only throw axe if player slided, otherwise player fell from a jump, do not interrupt the glide!
                    if (stateController.previousState.type == State.StateType.RUN ||
                        stateController.previousState.type == State.StateType.SLIDE)
                    {
                        this.ThrowAxeIfInterrupted();
                    }
                    break;

                // Death drops a pending throw without launching it and clears the cooldown, so
                // throwing works right after a respawn.
                case State.StateType.DIE:
                    isThrowing = false;
                    canThrowAxe = true;
                    CancelInvoke("ThrowIntervalOver");
                    break;
            }
        }
    }
}
