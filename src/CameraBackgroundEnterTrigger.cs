/*
 * Dispatches BackgroundLayerDidEnterCameraSignal with the BackgroundLayer whose collider leaves
 * this object's 2D trigger; colliders without a BackgroundLayer are ignored.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class CameraBackgroundEnterTrigger : View
    {
        [Inject]
        public BackgroundLayerDidEnterCameraSignal backgroundLayerDidEnterCameraSignal { get; set; }

        /// <summary>
        /// Fires on exit, not entry, so a layer is reported once its collider stops overlapping the
        /// trigger.
        /// </summary>
        void OnTriggerExit2D(Collider2D collider)
        {
            BackgroundLayer backgroundLayer = collider.gameObject.GetComponent<BackgroundLayer>();

            if (backgroundLayer != null)
            {
                backgroundLayerDidEnterCameraSignal.Dispatch(backgroundLayer);
            }
        }
    }
}
