/*
 * Reports LevelSlices leaving this 2D trigger through LevelSliceDidEnterCameraSignal and, on
 * entry, tells any Placeholder to place its actual object.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
    public class CameraPlatformEnterTrigger : View
    {
        [Inject]
        public LevelSliceDidEnterCameraSignal platformDidEnterCameraSignal { get; set; }

        void OnTriggerExit2D(Collider2D collider)
        {
            LevelSlice levelSlice = collider.gameObject.GetComponent<LevelSlice>();

            if (levelSlice != null)
            {
                platformDidEnterCameraSignal.Dispatch(levelSlice);
            }
        }

        /// <summary>
        /// Entry is used here, so placeholders are resolved as soon as they first touch the
        /// trigger.
        /// </summary>
        void OnTriggerEnter2D(Collider2D collider)
        {
            Placeholder placeholder = collider.GetComponent<Placeholder>();

            if(placeholder != null)
            {
                placeholder.PlaceActualObject();
            }
        }
    }
}
