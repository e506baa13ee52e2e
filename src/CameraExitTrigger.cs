/*
 * Recycles poolable objects whose colliders leave this 2D trigger, filtered by a layer mask. For a
 * LevelSlice, every other IPoolable behaviour in its hierarchy is recycled first, then the slice
 * itself.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class CameraExitTrigger : View
    {
        public LayerMask triggerLayers;

        void OnTriggerExit2D(Collider2D collider)
        {
            // A mask value of -1 accepts any layer; otherwise the collider's layer bit must be
            // set, e.g. layer 8 tests bit 1 << 8 = 256.
            if(triggerLayers.value == -1 ||
                   (((1 << collider.gameObject.layer) & triggerLayers.value) != 0))
            {
                IPoolable poolableComp = collider.GetComponent(typeof(IPoolable)) as IPoolable;

                if(poolableComp != null)
                {
                    if (poolableComp is LevelSlice)
                    {
                        MonoBehaviour[] behaviors = collider.GetComponentsInChildren<MonoBehaviour>();

                        foreach (MonoBehaviour behavior in behaviors)
                        {
                            // The slice's own component also turns up in the children search, so
                            // it is skipped here and recycled once below.
                            if (behavior is IPoolable && behavior != poolableComp)
                            {
                                IPoolable toBeRecycled = behavior as IPoolable;
                                toBeRecycled.RecycleSelf();
                            }
                        }
                    }

                    poolableComp.RecycleSelf();
                }
            }
        }
    }
}
