/*
 * Spawns a pooled Istanbul big-house slice next to each ISTANBUL_BIG_HOUSE background layer that
 * enters the camera. It listens to the injected signal from Awake until OnDestroy. Each matching
 * callback takes a slice from the big-house pool, parents it here and offsets it from the
 * triggering layer.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class BigHouseGenerator : View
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
			if (layer.layerType == BackgroundLayer.LayerType.ISTANBUL_BIG_HOUSE)
			{
				BigHouseSlice newBigHouse = levelPrefabContainer.istanbulPrefab.bigHousePool.GetReusable();
				
				newBigHouse.transform.parent = transform;
				// Local positions are used, and the offset is half of each sprite's width. With a
				// new slice 4 wide and a layer 6 wide, x moves by 2 + 3 = 5, which puts them edge
				// to edge when both pivots are centred.
				newBigHouse.transform.localPosition = layer.transform.localPosition + new Vector3(newBigHouse.GetComponent<SpriteRenderer>().sprite.bounds.size.x /2 + layer.GetComponent<SpriteRenderer>().sprite.bounds.size.x/2, 0f, 0f);
			}
		}
	}
}
