/*
 * Places a pooled Egypt column next to each EGYPT_COLUMN layer that enters the camera and parents
 * it under this generator. Listening runs from Awake until OnDestroy. Unlike the cloud generator,
 * it does not check the layer's parent.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	public class ColumnGenerator : View 
	{
		[Inject]
        public BackgroundLayerDidEnterCameraSignal backgroundLayerDidEnterCameraSignal { get; set; }

        [Inject]
        public LevelPrefabContainer levelPrefabContainer { get; set; }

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
		
		#region Backgrounds entry/exit from camera
		
		/**
		 * Fired by a background layer when it enters the camera frame.
		 */
		void OnBackgroundLayerEnterCamera(BackgroundLayer layer){
			
			if (layer.layerType == BackgroundLayer.LayerType.EGYPT_COLUMN) {
                ColumnSlice columnSlice = levelPrefabContainer.egyptPrefabs.columnPool.GetReusable();
				columnSlice.transform.parent = transform;

				// The new column's world x is the layer's x plus the new column's BoxCollider2D
				// width; for example, a layer at x=20 with a collider 8 wide gives x=28. This
				// throws if the slice has no BoxCollider2D.
				Vector3 columnSlicePosition = layer.transform.position + new Vector3 (columnSlice.GetComponent<BoxCollider2D> ().size.x, 0, 0);
				columnSlice.transform.position = columnSlicePosition;

			}
		}
		
		#endregion
	}
}
