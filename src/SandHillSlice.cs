/*
 * A pooled Egypt sand-hill piece. PrepareForReuse reruns OnLevelChange with the current assets,
 * and RecycleSelf returns the slice to the sand-hill pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class SandHillSlice : BackgroundLayer, IPoolable
	{
		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }
		
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }

		
		public override void OnLevelChange(LevelAssets newAssets)
		{
			// Non-Egypt assets leave the current sprite unchanged.
			EgyptAssets egyptAssets = newAssets as EgyptAssets;
			
			if (egyptAssets != null)
			{
				_spriteRenderer.sprite = egyptAssets.sandHill;
			}
		}

		
		public bool isPooled { get; set; }
		
		
		public void PrepareForPool()
		{
			
		}
		
		
		public void PrepareForReuse()
		{
			OnLevelChange(levelAssetContainer.currentLevelAssets);
		}
		
		
		public void RecycleSelf()
		{
			levelPrefabContainer.egyptPrefabs.sandHillPool.PoolReusable(this);
		}
	}
}
