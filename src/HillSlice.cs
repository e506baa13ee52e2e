/*
 * A pooled Istanbul hill that keeps a random sprite index. PrepareForReuse chooses the index from
 * the current Istanbul hills. OnLevelChange reuses that index with new assets so the hill keeps
 * its shape variant. RecycleSelf returns the slice to the hill pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class HillSlice : BackgroundLayer, IPoolable
	{
		/// <summary>
		/// Index into IstanbulAssets.hills; it is set only by PrepareForReuse.
		/// </summary>
		private int _hillSpriteArrayIndex;
		
		

		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }
		
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }


		
		
		public override void OnLevelChange(LevelAssets newAssets)
		{
			IstanbulAssets newIstanbulAssets = newAssets as IstanbulAssets;
			
			if (newIstanbulAssets != null)
			{
				_spriteRenderer.sprite = newIstanbulAssets.hills[_hillSpriteArrayIndex];
			}
		}
		
		
		
		#region POOL
		public bool isPooled { get; set; }
		
		
		public void PrepareForPool()
		{
			
		}
		
		
		public void PrepareForReuse()
		{
			IstanbulAssets istanbulLevelAssets = levelAssetContainer.currentLevelAssets as IstanbulAssets;
			
			if (istanbulLevelAssets != null)
			{
				Sprite[] hills = istanbulLevelAssets.hills;
				
				// The exclusive upper bound keeps the index inside the array: 3 hills give 0, 1 or
				// 2.
				_hillSpriteArrayIndex = Random.Range(0, hills.Length);
				((SpriteRenderer)renderer).sprite = hills[_hillSpriteArrayIndex];
			}
		}
		
		
		public void RecycleSelf()
		{
			levelPrefabContainer.istanbulPrefab.hillPool.PoolReusable(this);
		}
		#endregion
	}
}
