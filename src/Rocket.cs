/*
 * Moves a rocket leftward at a fixed speed each physics step. When it touches a weapon target
 * other than its thrower, it reports the hit and returns itself to its injected pool. It is also
 * pooled when it leaves view. PrepareForPool clears the thrower and rotation so that reuse starts
 * clean.
 */
using strange.extensions.injector.api;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class Rocket : Weapon
    {
        [Inject]
        public IObjectPool<Rocket> objectPool { get; set; }

        public float positionalSpeed = 6;

        void FixedUpdate()
        {
            // Moves along negative x only: at 6 units/s with a 0.02 s step, that is 0.12 units per
            // step.
            transform.position += new Vector3(-positionalSpeed, 0, 0) * Time.fixedDeltaTime;
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // The thrower's own collider is skipped, so a rocket cannot hit whoever fired it.
            if (collider != _throwerCollider)
            {
                WeaponTarget weaponTarget = collider.gameObject.GetComponent<WeaponTarget>();
                if (weaponTarget != null)
                {
                    weaponTarget.OnHitByWeapon(this);
                    // The target is notified before pooling, while the rocket is still active.
                    objectPool.PoolReusable(this);
                }
            }
        }

        void OnBecameInvisible()
        {
            // Unity calls this once the renderer is seen by no camera, which recycles rockets that
            // flew off screen.
            objectPool.PoolReusable(this);
        }

        public override void PrepareForPool()
        {
            // Clears the thrower so a reused rocket does not keep ignoring the old one.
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
