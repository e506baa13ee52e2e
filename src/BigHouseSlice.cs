/*
 * A pooled Istanbul big-house piece that remembers which sprite variant it shows. PrepareForReuse
 * picks a random variant from the current Istanbul assets. OnLevelChange reapplies the same index
 * from the new assets, so the variant survives an asset swap. RecycleSelf returns the slice to the
 * big-house pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class BigHouseSlice : BackgroundLayer, IPoolable
	{
		/// <summary>
		/// Index into IstanbulAssets.bigHouses, set only in PrepareForReuse; it stays 0 until then.
		/// </summary>
		private int _houseSpriteArrayIndex;
		
		

		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }
		
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }


		
		
		public override void OnLevelChange(LevelAssets newAssets)
		{
			IstanbulAssets newIstanbulAssets = newAssets as IstanbulAssets;
			
			if (newIstanbulAssets != null)
			{
				_spriteRenderer.sprite = newIstanbulAssets.bigHouses[_houseSpriteArrayIndex];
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
				Sprite[] bigHouses = istanbulLevelAssets.bigHouses;
				
				// The integer Random.Range excludes its upper bound, so with 3 sprites the index
				// is 0, 1 or 2.
				_houseSpriteArrayIndex = Random.Range(0, bigHouses.Length);
				((SpriteRenderer)renderer).sprite = bigHouses[_houseSpriteArrayIndex];
			}
		}
		
		
		public void RecycleSelf()
		{
			levelPrefabContainer.istanbulPrefab.bigHousePool.PoolReusable(this);
		}
		#endregion
	}
}
