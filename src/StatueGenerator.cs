/*
 * Places a pooled Egypt statue 3 units to the right of each EGYPT_STATUE layer that enters the
 * camera. It switches between the two statue types from one spawn to the next.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class StatueGenerator : View
	{
		private const float distance = 3f;
		
		/// <summary>
		/// Static, so every StatueGenerator shares the alternation and it carries over when a
		/// generator is recreated. Starting at ONE makes the first statue TWO.
		/// </summary>
		private static StatueSlice.Type previousStatueType = StatueSlice.Type.ONE;
		
		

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
			if (layer.layerType == BackgroundLayer.LayerType.EGYPT_STATUE)
			{
				StatueSlice newStatueSlice = levelPrefabContainer.egyptPrefabs.statuePool.GetReusable();
				
				newStatueSlice.transform.parent = transform;
				newStatueSlice.transform.position = layer.transform.position + new Vector3(distance, 0f, 0f);
				
				// SetType runs after GetReusable has returned the slice, so the sprite it sets is
				// the one shown.
				newStatueSlice.SetType((previousStatueType == StatueSlice.Type.ONE) ? StatueSlice.Type.TWO : StatueSlice.Type.ONE);
				// Read back from the slice, which now holds the type just set.
				previousStatueType = newStatueSlice.type;
			}
		}
	}
}
