/*
 * When a NIL_SEA layer enters the camera, pulls a sea slice from the pool and parents it here. It
 * places the slice to the right of that layer, in world space, by the width of the slice's current
 * sprite bounds, so the pieces sit end to end.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class SeaGenerator : strange.extensions.mediation.impl.View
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
			if (layer.layerType == BackgroundLayer.LayerType.NIL_SEA)
			{
				SeaSlice reusable = levelPrefabContainer.nilPrefabs.seaPool.GetReusable();
				reusable.transform.parent = transform;
				reusable.transform.position = layer.transform.position + new Vector3(reusable.GetComponent<SpriteRenderer>().sprite.bounds.size.x, 0f, 0f);
			}
		}
	}
}
