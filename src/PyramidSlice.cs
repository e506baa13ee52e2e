/*
 * Tints the two meshes of a pooled Egypt pyramid to match the time of day and the weather.
 * OnLevelChange and PrepareForReuse both get a colour pair from PyramidColorsForLevel, which reads
 * gameProgressData. They put the darker colour on the first mesh and the lighter colour on the
 * second. The level assets passed in are not used.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class PyramidSlice : BackgroundLayer, IPoolable
	{
		/// <summary>
		/// Serializable so each colour pair can be edited in the Inspector.
		/// </summary>
		[System.Serializable]
		public class PyramidColorInfo
		{
			public Color darkerColor;
			public Color ligherColor;
		}
		
		
		
		public PyramidColorInfo dayNormalTint;
		public PyramidColorInfo dayRainyTint;
		public PyramidColorInfo nightNormalTint;
		public PyramidColorInfo nightRainyTint;
		public PyramidColorInfo sunsetTint;
		
		/// <summary>
		/// These hold MeshRenderers. Setting .material.color makes Unity give each renderer its own
		/// material instance.
		/// </summary>
		public MeshRenderer pyramidOneMaterial;
		public MeshRenderer pyramidTwoMaterial;
		
		
		
		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }
		


		public override void OnLevelChange(LevelAssets newAssets)
		{
			PyramidColorInfo pyramidColorInfo = PyramidColorsForLevel();
			
			pyramidOneMaterial.material.color = pyramidColorInfo.darkerColor;
			pyramidTwoMaterial.material.color = pyramidColorInfo.ligherColor;
		}
		
		

		private PyramidColorInfo PyramidColorsForLevel()
		{
			// Night and day are each split by rain. Any other time zone, rainy or not, gets the
			// sunset tint.
			if (gameProgressData.timeZone == TimeZone.NIGHT)
			{
				if (gameProgressData.isRaining) return nightRainyTint;
				
				return nightNormalTint;
			}
			
			else if (gameProgressData.timeZone == TimeZone.DAY)
			{
				if (gameProgressData.isRaining) return dayRainyTint;
				
				return dayNormalTint;
			}
			
			return sunsetTint;
		}

		
		
		#region POOL
		public bool isPooled { get; set; }
		
		
		public void PrepareForPool()
		{
			
		}
		
		
		public void PrepareForReuse()
		{
			PyramidColorInfo pyramidColorInfo = PyramidColorsForLevel();
			
			pyramidOneMaterial.material.color = pyramidColorInfo.darkerColor;
			pyramidTwoMaterial.material.color = pyramidColorInfo.ligherColor;
		}
		
		
		public void RecycleSelf()
		{
			levelPrefabContainer.egyptPrefabs.pyramidPool.PoolReusable(this);
		}
		#endregion
	}
}
