/*
 * Spawns a pooled Istanbul front-house slice one sprite width to the right of each ISTANBUL_HOUSE
 * layer that enters the camera. It parents the slice here. It listens to the injected signal from
 * Awake until OnDestroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class FrontHouseGenerator : View
	{
		[Inject]
		public BackgroundLayerDidEnterCameraSignal backgroundLayerDidEnterCameraSignal { get; set; }
		
		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }
		
		
		protected override void Awake()
		{
			base.Awake();
			
			// The listener is added after base.Awake. In that call the view registers with its
			// context and has its injected properties filled.
			backgroundLayerDidEnterCameraSignal.AddListener(OnBackgroundLayerEnterCamera);
		}
		
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			backgroundLayerDidEnterCameraSignal.RemoveListener(OnBackgroundLayerEnterCamera);
		}
		
		
		
		private void OnBackgroundLayerEnterCamera(BackgroundLayer layer)
		{
			if (layer.layerType == BackgroundLayer.LayerType.ISTANBUL_HOUSE)
			{
				FrontHouseSlice newFrontHouse = levelPrefabContainer.istanbulPrefab.frontHousePool.GetReusable();
				
				newFrontHouse.transform.parent = transform;
				// The offset uses the new slice's full width in world space. For example, a 7-wide
				// house placed after a layer at x 20 lands at x 27.
				newFrontHouse.transform.position = layer.transform.position + new Vector3(newFrontHouse.GetComponent<SpriteRenderer>().sprite.bounds.size.x, 0f, 0f);
			}
		}
	}
}
