/*
 * A pooled thrown weapon that is pushed up and back on throw. When its trigger touches a
 * non-thrower collider carrying a WeaponTarget, it notifies that target and returns to the
 * injected pool; leaving camera view also pools it.
 */
using System;
using UnityEngine;
using Object = System.Object;

namespace net.fendenor.mobile.evliya
{
    public class TrashCan : Weapon
    {

        public bool isEnabled = true;

        [Inject]
        public IObjectPool<TrashCan> objectPool { get; set; }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // A cleared flag skips all hit handling.
            if (!isEnabled)
            {
                return;
            }

            if (collider != _throwerCollider)
            {
                var target = collider.gameObject.GetComponent<WeaponTarget>();
                if(target!= null) {
                    target.OnHitByWeapon(this);
                    objectPool.PoolReusable(this);
                }
            }
        }

        private void OnBecameInvisible()
        {
            objectPool.PoolReusable(this);
        }

        public override void OnThrow(Collider2D throwerCollider, float initialSpeed)
        {
            base.OnThrow(throwerCollider, initialSpeed);
            // Force direction (-0.8, 0.35) is scaled by speed; for example, speed 10 gives a force
            // of (-8, 3.5).
            rigidbody2D.AddForce(new Vector2(-0.8f, 0.35f) * initialSpeed);
        }

        public override void PrepareForPool()
        {
            // Resets state so a reused can starts enabled, without a thrower, and unrotated.
            isEnabled = true;
            _throwerCollider = null;
            transform.rotation=Quaternion.identity;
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
