/*
 * A pooled Egypt forest piece. PrepareForReuse just reruns OnLevelChange with the current assets,
 * and RecycleSelf returns the slice to the forest pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class ForestSlice : BackgroundLayer, IPoolable
	{
		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }
		
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }

		
		public override void OnLevelChange(LevelAssets newAssets)
		{
			// Assets that aren't EgyptAssets leave the current sprite unchanged.
			EgyptAssets egyptAssets = newAssets as EgyptAssets;
			
			if (egyptAssets != null)
			{
				_spriteRenderer.sprite = egyptAssets.forest;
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
			levelPrefabContainer.egyptPrefabs.forestPool.PoolReusable(this);
		}
	}
}
