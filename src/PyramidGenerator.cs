/*
 * Spawns a pooled Egypt pyramid to the right of each EGYPT_PYRMAID layer that enters the camera,
 * parenting it here. It listens from Awake until OnDestroy.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class PyramidGenerator : View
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
			if (layer.layerType == BackgroundLayer.LayerType.EGYPT_PYRMAID)
			{
				PyramidSlice newPyramid = levelPrefabContainer.egyptPrefabs.pyramidPool.GetReusable();
								
				newPyramid.transform.parent = transform;
				// The gap is the new pyramid's collider width plus 0 to 7 extra. A 10-wide
				// collider and a draw of 2.5 give a world-space offset of 12.5.
				newPyramid.transform.position = layer.transform.position + new Vector3(newPyramid.GetComponent<BoxCollider2D>().size.x + Random.Range(0f, 7f), 0f, 0f);
			}
		}
	}
}
