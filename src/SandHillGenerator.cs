/*
 * Spawns a pooled Egypt sand-hill slice one sprite width to the right of each EGYPT_SANDHILL layer
 * that enters the camera. It parents the slice here. It subscribes to the injected signal in Awake
 * and unsubscribes in OnDestroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class SandHillGenerator : View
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
			if (layer.layerType == BackgroundLayer.LayerType.EGYPT_SANDHILL)
			{
				SandHillSlice newSandHill = levelPrefabContainer.egyptPrefabs.sandHillPool.GetReusable();
				
				newSandHill.transform.parent = transform;
				// The full-width offset in world space joins equally wide slices edge to edge. An
				// 8-wide slice after a layer at x 4 lands at x 12.
				newSandHill.transform.position = layer.transform.position + new Vector3(newSandHill.GetComponent<SpriteRenderer>().sprite.bounds.size.x, 0f, 0f);
			}
		}
	}
}
