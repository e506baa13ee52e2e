/*
 * A pooled group object that slides left at speedX units per second. When recycled it goes back to
 * its injected pool. Pooling and reuse need no reset.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
    public class KargaFlock : View, IPoolable
    {
        [Inject] public IObjectPool<KargaFlock> objectPool { get; set; }

        public float speedX = 10.0f;

        void FixedUpdate()
        {
            transform.position += new Vector3(-speedX, 0, 0) * Time.fixedDeltaTime;
        }

        #region IPoolable implementation

        public bool isPooled { get; set; }

        public void PrepareForPool()
        {

        }

        public void PrepareForReuse()
        {

        }

        public void RecycleSelf()
        {
            objectPool.PoolReusable(this);
        }

        #endregion
    }
}
