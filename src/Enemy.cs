/*
 * Base for pooled enemies. When it becomes visible it schedules one attack, and the attack comes
 * sooner as player speed rises. Hits reported by the child WeaponTarget lower its life. At zero
 * life it dies, dispatches its type with the current level, and is pushed to the right under
 * gravity. Once it is dead and off-screen it calls RecycleSelf, which subclasses override to
 * return it to their pool. PrepareForPool and PrepareForReuse reset its state around that.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public abstract class Enemy : View, IPoolable
    {
        /// <summary>
        /// Each value is a distinct bit flag, one per enemy kind.
        /// </summary>
        public enum Type
        {
            PUNCHING = (1 << 0),
            THROWING = (1 << 1),
            SHOOTING = (1 << 2),
            KARGA = (1 << 3)
        }

        public Type type;
        public UnityEngine.ParticleSystem hitParticleSystem;

        [Inject] public PlayerDidKillEnemySignal playerDidKillEnemySignal { get; set; }
        [Inject] public GameProgressData gameProgressData { get; set; }


        public int currentLife { get; protected set; }

        public int damage = 1;
        public int maxLife = 1;

        /// <summary>
        /// Base delay in seconds before the attack. Subclasses replace it in Awake.
        /// </summary>
        protected float _attackDelay = 1.05f;
        protected bool _isDead;
        private bool _didAttack;

        protected Animator _animator;
        private WeaponTarget _weaponTarget;

        protected override void Awake()
        {
            base.Awake();
            _animator = GetComponent<Animator>();
            _weaponTarget = GetComponentInChildren<WeaponTarget>();
            // Hits on the child weapon target are routed to OnWeaponHit for the whole life of this
            // object.
            _weaponTarget.OnHit += OnWeaponHit;
            currentLife = maxLife;
        }

        protected virtual void OnBecameVisible()
        {
            if (!_didAttack)
            {
                // Example: the default 1.05 with a speed ratio of 3 gives 1.05 - 0.04 * 2 = 0.97
                // seconds. A zero or negative result attacks at once.
                float delay = _attackDelay - 0.04f * (gameProgressData.playerSpeedIncreaseRatio - 1.0f);
                if (delay <= 0)
                    Attack();
                else
                    Invoke("Attack", delay);

                // This flag stops later visibility changes from scheduling another attack until
                // PrepareForPool clears it.
                _didAttack = true;
            }
        }

        protected virtual void Attack()
        {
            _animator.SetTrigger("Attack");
        }

        protected virtual void Die()
        {
            _isDead = true;
            // Disabling the collider comes before the death animation and the dispatch.
            collider2D.enabled = false;
            _animator.SetBool("isDead", true);
            playerDidKillEnemySignal.Dispatch(type, gameProgressData.currentLevel);
            ApplyDeathForce();
        }

        protected virtual void ApplyDeathForce()
        {
           rigidbody2D.gravityScale = 2;
           // The horizontal push grows with the speed ratio: a ratio of 1 gives 450 and a ratio of
           // 2 gives 495.
           rigidbody2D.AddForce(new Vector2(450.0f + 45.0f * (gameProgressData.playerSpeedIncreaseRatio - 1.0f), 100.0f));
        }

        void OnWeaponHit(Weapon weapon)
        {
            TakeDamage(weapon.damage);
            hitParticleSystem.Play();
            if (UISoundManager.canPlayAudio)
                audio.PlayOneShot(weapon.hitClip);
        }

        public void TakeDamage(int damage)
        {
            currentLife -= damage;
            // Life is clamped at zero, so overkill damage still reaches the death branch. Any call
            // made while life is already zero runs Die again.
            if (currentLife < 0)
                currentLife = 0;

            if (currentLife == 0)
            {
                Die();
            }
        }


        void OnBecameInvisible()
        {
            // Only a dead enemy is recycled when it leaves view. A living one that leaves view is
            // not recycled here.
            if (_isDead)
                RecycleSelf();
        }

        #region IPoolable implementation
        public bool isPooled { get; set; }

        public virtual void PrepareForPool()
        {
            // Restores full life, the alive animation state, the attack flag, and a still,
            // gravity-free body before the enemy goes into the pool.
            currentLife = maxLife;
            _animator.SetBool("isDead", false);
            _didAttack = false;
            rigidbody2D.gravityScale = 0;
            rigidbody2D.velocity = Vector2.zero;
        }

        public virtual void PrepareForReuse()
        {
            _isDead = false;
            collider2D.enabled = enabled;
        }

        /// <summary>
        /// Does nothing here. Concrete enemies override it to return themselves to their own pool.
        /// </summary>
        public virtual void RecycleSelf()
        {

        }

        #endregion



    }
}
