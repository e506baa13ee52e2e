/*
 * Spawns a pooled Egypt decoration whenever an EGYPT_TREE layer enters the camera and parents it
 * under this generator. The decoration is shifted right of the layer by its own sprite width plus
 * a random gap. Listening runs from Awake until OnDestroy.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	public class DecorationGenerator : strange.extensions.mediation.impl.View 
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
		void OnBackgroundLayerEnterCamera(BackgroundLayer layer){

			if (layer.layerType == BackgroundLayer.LayerType.EGYPT_TREE) {
                DecorationSlice decorationSlice = levelPrefabContainer.egyptPrefabs.decorationPool.GetReusable();
				decorationSlice.transform.parent = transform;

				// Uses the width of the sprite the decoration holds when the pool returns it.
				// Example: a layer at x=30, a sprite 4 wide and a roll of 2.5 give x=36.5. This
				// throws if the slice has no SpriteRenderer or sprite.
				Vector3 decorationSlicePosition = layer.transform.position + new Vector3 (decorationSlice.GetComponent<SpriteRenderer>().sprite.bounds.size.x + Random.Range(0.0f, 10.0f), 0, 0);
				decorationSlice.transform.position = decorationSlicePosition;
				
			}
		}
		
		#endregion
	}
	
}
