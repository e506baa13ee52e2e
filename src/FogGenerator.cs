/*
 * Spawns a pooled fog slice each time an EGYPT_FOG layer enters the camera, parents it to this
 * generator, and places it one fog-sprite width to the right of that layer. Listening runs from
 * Awake until OnDestroy.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	public class FogGenerator : strange.extensions.mediation.impl.View 
	{
		#region Injection

		[Inject]
		public BackgroundLayerDidEnterCameraSignal backgroundLayerDidEnterCameraSignal { get; set; }

        [Inject]
        public LevelPrefabContainer levelPrefabContainer { get; set; }

		#endregion

		#region Unity Lifecycle

		protected override void Awake()
		{
			base.Awake();
			backgroundLayerDidEnterCameraSignal.AddListener(OnBackgroundLayerEnterCamera);
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			backgroundLayerDidEnterCameraSignal.RemoveListener(OnBackgroundLayerEnterCamera);
		}

		#endregion

		#region Backgrounds entry/exit from camera

		/**
		 * Fired by a background layer when it enters the camera frame.
		 */
		void OnBackgroundLayerEnterCamera(BackgroundLayer  layer){

			if (layer.layerType == BackgroundLayer.LayerType.EGYPT_FOG){
                FogSlice fogSlice = levelPrefabContainer.egyptPrefabs.fogPool.GetReusable();
				fogSlice.transform.parent = transform;

				// The width comes from the sprite's bounds, which ignore the transform's scale.
				// For example, a layer at x=12 with a 20-unit fog sprite places the new slice at
				// x=32.
				Vector3 fogSlicePosition = layer.transform.position + new Vector3 (fogSlice.GetComponent<SpriteRenderer>().sprite.bounds.size.x, 0, 0);
				fogSlice.transform.position = fogSlicePosition;

			}
		}

		#endregion
	}
}
