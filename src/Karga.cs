/*
 * A pooled flier that moves left at speedX units per second on each physics step. It records
 * whether it touched the player. When recycled, it dispatches the escaped signal if it did not,
 * then returns to its pool. PrepareForReuse clears the flag for the next use.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class Karga : View, IPoolable
    {
        [Inject] public IObjectPool<Karga> objectPool { get; set; }
        [Inject] public EscapedCrowSignal escapedCrowSignal { get; set; }

        public float speedX = 10.0f;

        bool didHitToPlayer;

        void FixedUpdate()
        {
            // Scaling by the fixed step keeps the speed per second the same whatever the physics
            // rate.
            transform.position += new Vector3(-speedX, 0, 0) * Time.fixedDeltaTime;
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.CompareTag("Player"))
                didHitToPlayer = true;
        }

        #region IPoolable implementation

        public bool isPooled { get; set; }

        public virtual void PrepareForPool()
        {
                    
        }

        public virtual void PrepareForReuse()
        {
            didHitToPlayer = false;
        }

        public virtual void RecycleSelf()
        {
            // The escape is reported before pooling, and only for fliers that never reached the
            // player.
            if(!didHitToPlayer)
                escapedCrowSignal.Dispatch();

            objectPool.PoolReusable(this);
        }

        #endregion

    }
}
