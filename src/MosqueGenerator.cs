/*
 * Spawns a pooled Istanbul mosque when an ISTANBUL_MOSQUE layer enters the camera. It parents the
 * mosque here at a random local x between 21 and 61, independent of the triggering layer's
 * position.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class MosqueGenerator : View
	{
		/// <summary>
		/// Range of the random extra distance added to the base x of 11. Being private, these
		/// values are not serialized, so the Inspector cannot change them.
		/// </summary>
		private float _minDistance = 10f;
		private float _maxDistance = 50f;
		
		
		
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
			if (layer.layerType == BackgroundLayer.LayerType.ISTANBUL_MOSQUE)
			{
				MosqueSlice newMosque = levelPrefabContainer.istanbulPrefab.mosquePool.GetReusable();
				
				newMosque.transform.parent = transform;
				// For example, a draw of 30 puts the mosque at local x 41.
				newMosque.transform.localPosition = new Vector3(11f + Random.Range(_minDistance, _maxDistance), 0f, 0f);
			}
		}
	}
}
