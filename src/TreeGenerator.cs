/*
 * When a NIL_TREES layer enters the camera, takes a tree slice from the pool, parents it here and
 * places it one collider width to the right of that layer. Unlike the forest and sea generators,
 * it offsets the layer's localPosition rather than its world position.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class TreeGenerator : strange.extensions.mediation.impl.View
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
			if (layer.layerType == BackgroundLayer.LayerType.NIL_TREES)
			{
				TreeSlice reusable = levelPrefabContainer.nilPrefabs.treePool.GetReusable();
				reusable.transform.parent = transform;
				reusable.transform.localPosition = layer.transform.localPosition + new Vector3(reusable.GetComponent<BoxCollider2D>().size.x, 0f, 0f);
			}
		}
	}
}
