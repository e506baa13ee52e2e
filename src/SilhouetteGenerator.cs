/*
 * Spawns a pooled Istanbul silhouette slice one sprite width to the right of each
 * ISTANBUL_SILHOUETTE layer that enters the camera. It parents the slice here. It listens to the
 * injected signal from Awake until OnDestroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class SilhouetteGenerator : View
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
		
		
		
		private void OnBackgroundLayerEnterCamera(BackgroundLayer layer)
		{
			if (layer.layerType == BackgroundLayer.LayerType.ISTANBUL_SILHOUETTE)
			{
				SilhouetteSlice newSilhouette = levelPrefabContainer.istanbulPrefab.silhouettePool.GetReusable();
				
				newSilhouette.transform.parent = transform;
				// World-space offset by the new slice's width. A 15-wide silhouette after a layer
				// at x 10 is placed at x 25.
				newSilhouette.transform.position = layer.transform.position + new Vector3(newSilhouette.GetComponent<SpriteRenderer>().sprite.bounds.size.x, 0f, 0f);
			}
		}
	}
}
