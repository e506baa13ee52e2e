/*
 * Keeps the Egypt forest strip going. When an EGYPT_FOREST layer enters the camera, it takes a
 * forest slice from the Egypt pool, parents it here and places it one sprite width to the right of
 * that layer. It listens from Awake until OnDestroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class ForestGenerator : View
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
			if (layer.layerType == BackgroundLayer.LayerType.EGYPT_FOREST)
			{
				ForestSlice newForestSlice = levelPrefabContainer.egyptPrefabs.forestPool.GetReusable();
				
				newForestSlice.transform.parent = transform;
				// World position offset by the new slice's full width, which joins the two edge to
				// edge when both sprites are equally wide.
				newForestSlice.transform.position = layer.transform.position + new Vector3(newForestSlice.GetComponent<SpriteRenderer>().sprite.bounds.size.x, 0f, 0f);
			}
		}
	}
}
