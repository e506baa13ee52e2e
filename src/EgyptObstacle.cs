/*
 * Egypt obstacle that, when recycled, gets the level prefab container from the base class's
 * injection binder and returns itself to the Egypt pool for its Obstacle.Type. Its reuse hooks are
 * empty virtuals for subclasses.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class EgyptObstacle : Obstacle, IPoolable
    {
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
            LevelPrefabContainer container = injectionBinder.GetInstance <LevelPrefabContainer> ();
            IObjectPool <EgyptObstacle> pool = container.egyptPrefabs.obstaclePool [type];
            pool.PoolReusable (this);
        }

        #endregion
    }
}
