/*
 * Spawns a pooled Egypt grass slice one sprite width to the right of each EGYPT_GRASS layer that
 * enters the camera. It parents the slice here. It subscribes to the injected signal in Awake and
 * unsubscribes in OnDestroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class GrassGenerator : View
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
			
			// Removing the listener stops the signal from calling back into a destroyed view.
			backgroundLayerDidEnterCameraSignal.RemoveListener(OnBackgroundLayerEnterCamera);
		}
		
		
		
		private void OnBackgroundLayerEnterCamera(BackgroundLayer layer)
		{
			if (layer.layerType == BackgroundLayer.LayerType.EGYPT_GRASS)
			{
				GrassSlice newGrassSlice = levelPrefabContainer.egyptPrefabs.grassPool.GetReusable();
				
				newGrassSlice.transform.parent = transform;
				// World-space offset by the new slice's width. A 12-wide slice after a layer at x
				// 0 is placed at x 12.
				newGrassSlice.transform.position = layer.transform.position + new Vector3(newGrassSlice.GetComponent<SpriteRenderer>().sprite.bounds.size.x, 0f, 0f);
			}
		}
	}
}
