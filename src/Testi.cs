/*
 * Launches a physics-driven projectile with a single force applied when it is thrown. Unless it is
 * disabled, it reports hits on weapon targets other than its thrower and then returns to its
 * injected pool. It is also pooled once it leaves view. PrepareForPool re-enables it and clears
 * the thrower and rotation for reuse.
 */
using strange.extensions.injector.api;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class Testi : Weapon
    {
        [Inject]
        public IObjectPool<Testi> objectPool { get; set; }

        public bool isEnabled = true;

        public override void OnThrow(Collider2D throwerCollider, float initialSpeed)
        {
            base.OnThrow(throwerCollider, initialSpeed);
            // The force points left and upward, scaled by initialSpeed. For example, initialSpeed
            // 10 gives a force of (-8, 4). After this, flight is left to the physics engine.
            rigidbody2D.AddForce(new Vector2(-0.8f, 0.4f) * initialSpeed);
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // While disabled, contacts are ignored entirely. PrepareForPool sets the flag back to
            // true.
            if (!isEnabled) return;
            if (collider != _throwerCollider)
            {
                WeaponTarget weaponTarget = collider.gameObject.GetComponent<WeaponTarget>();
                if (weaponTarget != null)
                {
                    weaponTarget.OnHitByWeapon(this);
                    // The target is notified before the projectile is pooled.
                    objectPool.PoolReusable(this);
                }
            }
        }

        void OnBecameInvisible()
        {
            // Unity calls this when no camera sees the renderer any more, which recycles
            // projectiles that left the screen.
            objectPool.PoolReusable(this);
        }

        public override void PrepareForPool()
        {
            isEnabled = true;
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
