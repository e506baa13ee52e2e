/*
 * Spawns a pooled CloudSlice whenever a cloud layer that is a direct child of this generator
 * enters the camera. The new cloud is placed under the same parent at a fixed x offset and a
 * random height. Listening runs from Awake until OnDestroy.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	public class CloudGenerator : strange.extensions.mediation.impl.View 
	{
		#region Injection

		[Inject]
        public BackgroundLayerDidEnterCameraSignal backgroundLayerDidEnterCameraSignal { get; set; }

		[Inject]
        public IObjectPool<CloudSlice> objectPool { get; set; }

		#endregion

		#region Unity Lifecycle

		float _maxPosY = 1.0f;
		float _minPosY = -1.0f;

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

			// The parent check keeps cloud layers under other objects from spawning clouds here.
			if (layer.layerType == BackgroundLayer.LayerType.ISTANBUL_CLOUD &&
                    layer.transform.parent == transform) {

                CloudSlice cloudSlice = objectPool.GetReusable();
                cloudSlice.transform.parent = transform;
                // Local x of 11 and y drawn from [-1, 1], both relative to the generator.
                cloudSlice.transform.localPosition = new Vector3(11f, Random.Range(_minPosY, _maxPosY), 0);
            }
		}
		
		#endregion
	}
}
