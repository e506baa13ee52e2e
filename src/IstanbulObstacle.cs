/*
 * Istanbul obstacle with an injected level prefab container. Recycling returns it to the Istanbul
 * pool keyed by its Obstacle.Type, and the reuse hooks are empty virtuals for subclasses.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class IstanbulObstacle : Obstacle, IPoolable
    {
        // ---------------------------------------------------------------------
        // Injections
        // ---------------------------------------------------------------------

        [Inject]
        public LevelPrefabContainer levelPrefabContainer { get; set; }


        #region IPoolable implementation

        public bool isPooled { get; set; }

        public virtual void PrepareForPool()
        {
        }

        public virtual void PrepareForReuse()
        {
        }

        public virtual void RecycleSelf()
        {
            // The pool is chosen per type, so obstacles of different types never share a pool.
            IObjectPool <IstanbulObstacle> pool = levelPrefabContainer.istanbulPrefab.obstaclePool [type];
            pool.PoolReusable (this);
        }

        #endregion
    }
}
