/*
 * Moves a thrown axe rightward while it spins, and applies damage to weapon targets it touches.
 * Its speed is its own positional speed plus an initial speed. A golden variant swaps the sprite
 * and adds 10 damage. A normal axe returns to the injected pool on its first hit, while a golden
 * one keeps flying. Every axe is pooled when it goes off screen. PrepareForPool resets the golden
 * flag, so each reuse starts as a normal axe.
 */
using strange.extensions.injector.api;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class Axe : Weapon
    {
        [Inject]
        public IObjectPool<Axe> objectPool { get; set; }

        /// <summary>
        /// Base damage. The isGolden setter derives damage from it, so set this before changing
        /// isGolden.
        /// </summary>
        public int defaultDamage;

        private bool _isGolden;

        /// <summary>
        /// The setter does work only when the value actually changes. For example, with
        /// defaultDamage 20, switching to golden sets damage to 30, and switching back sets it to
        /// 20. Setting the same value again leaves both the sprite and damage untouched.
        /// </summary>
        public bool isGolden
        {
            get { return _isGolden; }
            set
            {
                if (_isGolden != value)
                {
                    _isGolden = value;
                    if (_isGolden)
                    {
                        _spriteRenderer.sprite = goldenAxeSprite;
                        damage = defaultDamage + 10;
                    }
                    else
                    {
                        _spriteRenderer.sprite = normalAxeSprite;
                        damage = defaultDamage;
                    }
                }
            }
        }

        public Sprite normalAxeSprite;
        public Sprite goldenAxeSprite;

        public float positionalSpeed = 10;
        public float rotationalSpeed = 200;

        /// <summary>
        /// Cached in Awake. The isGolden setter uses it, so the flag can only be changed after
        /// Awake has run.
        /// </summary>
        private SpriteRenderer _spriteRenderer;

        protected override void Awake()
        {
            base.Awake();
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        void FixedUpdate()
        {
            // Horizontal speed is positionalSpeed plus _initialSpeed. For example, 10 + 8 gives 18
            // units/s, or 0.36 units per 0.02 s step.
            transform.position += new Vector3(1, 0, 0) * (positionalSpeed + _initialSpeed) * Time.fixedDeltaTime;
            // A negative z angle turns the axe clockwise, at rotationalSpeed degrees per second.
            transform.eulerAngles += new Vector3(0, 0, -1) * rotationalSpeed * Time.fixedDeltaTime;
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider != _throwerCollider)
            {
                WeaponTarget weaponTarget = collider.gameObject.GetComponent<WeaponTarget>();
                if (weaponTarget != null)
                {
                    weaponTarget.OnHitByWeapon(this);
                    // A golden axe is not pooled on a hit, so it passes through and can strike
                    // several targets.
                    if (!isGolden)
                    {
                        objectPool.PoolReusable(this);
                    }
                }
            }
        }

        void OnBecameInvisible()
        {
            objectPool.PoolReusable(this);
        }

        public override void PrepareForPool()
        {
            // Goes through the setter, which restores the normal sprite and sets damage back to
            // defaultDamage if the axe was golden.
            isGolden = false;
            _throwerCollider = null;
            transform.rotation = Quaternion.identity;
        }

        public override void PrepareForReuse()
        {
        }

        public override void RecycleSelf()
        {
            objectPool.PoolReusable(this);
        }
    }
}
