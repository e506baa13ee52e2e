/*
 * Continues a forest strip of one configured layer type. When a layer of that type enters the
 * camera, a slice from that type's pool is parented here and placed one collider width to the
 * right of the layer, in world space. The pool is looked up by the same layer type key.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class NilForestGenerator : strange.extensions.mediation.impl.View
	{
		public BackgroundLayer.LayerType backgroundLayerType;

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
			if (layer.layerType == backgroundLayerType)
			{
				NilForestSlice reusable = levelPrefabContainer.nilPrefabs.forestPool[backgroundLayerType].GetReusable();
				reusable.transform.parent = transform;
				reusable.transform.position = layer.transform.position + new Vector3(reusable.GetComponent<BoxCollider2D>().size.x, 0f, 0f);
			}
		}
	}
}
