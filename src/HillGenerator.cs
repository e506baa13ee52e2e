/*
 * Spawns Istanbul hills from the pool when an ISTANBUL_HILL layer enters the camera, usually one
 * and sometimes two. _singleHillCount counts consecutive single spawns and raises the chance of a
 * double. Hills go to a random local x from 11 to 16, independent of the triggering layer.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class HillGenerator : View
	{
		private int _singleHillCount;
		
		
		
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
			if (layer.layerType == BackgroundLayer.LayerType.ISTANBUL_HILL)
			{
				CreateRandomHill();
				
				
				// A double happens only after more than three singles, with a 5% chance per count.
				// At count 4 it is 20 of 100. At 20 or more it is certain, because Random.Range(0,
				// 100) tops out at 99.
				if (_singleHillCount > 3 && Random.Range(0, 100) < 5 * _singleHillCount)
				{
					CreateRandomHill();
					
					// A double resets the streak; otherwise the streak grows by one below.
					_singleHillCount = 0;
				}
				else
				{
					++_singleHillCount;
				}
			}
		}
		
		
		
		private void CreateRandomHill()
		{
			HillSlice newHill = levelPrefabContainer.istanbulPrefab.hillPool.GetReusable();
			
			newHill.transform.parent = transform;
			newHill.transform.localPosition = new Vector3(11f + Random.Range(0f, 5f), 0f, 0f);
		}
	}
}
