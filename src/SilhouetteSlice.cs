/*
 * A pooled Istanbul silhouette piece. PrepareForReuse reruns OnLevelChange with the current
 * assets, and RecycleSelf returns the slice to the silhouette pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class SilhouetteSlice : BackgroundLayer, IPoolable
	{
		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }
		
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }

		
		public override void OnLevelChange(LevelAssets newAssets)
		{
			// Assets other than IstanbulAssets leave the current sprite in place.
			IstanbulAssets istanbulAssets = newAssets as IstanbulAssets;
			
			if (istanbulAssets != null)
			{
				_spriteRenderer.sprite = istanbulAssets.silhouette;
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
			levelPrefabContainer.istanbulPrefab.silhouettePool.PoolReusable(this);
		}
	}
}
