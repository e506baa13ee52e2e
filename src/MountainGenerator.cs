/*
 * Whenever a NIL_MOUNTAIN background layer enters the camera, takes a mountain slice from the
 * shared pool and parents it here. It places the slice at a random local x from 21 to 61, with y
 * and z at zero.
 */
using System;

using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class MountainGenerator : strange.extensions.mediation.impl.View
	{
		/// <summary>
		/// Bounds of the random gap added to the base x of 11, so 11 plus 10 to 50.
		/// </summary>
		private float _maxDistance = 50f;
		private float _minDistance = 10f;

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
			if (layer.layerType == BackgroundLayer.LayerType.NIL_MOUNTAIN)
			{
				MountainSlice reusable = levelPrefabContainer.nilPrefabs.mountainPool.GetReusable();
				reusable.transform.parent = transform;
				reusable.transform.localPosition = new Vector3(11f + UnityEngine.Random.Range(_minDistance, _maxDistance), 0f, 0f);
			}
		}
	}
}
