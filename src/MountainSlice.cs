
/*
 * Pooled mountain background piece whose sprite comes from the Nil assets, and any other assets
 * are ignored. On reuse it reloads from the current level assets, and recycling returns it to the
 * shared mountain pool.
 */
namespace net.fendenor.mobile.evliya
{
	public class MountainSlice : BackgroundLayer, IPoolable
	{
		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }

		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }

		public override void OnLevelChange(LevelAssets newAssets)
		{
			NilAssets nilAssets = newAssets as NilAssets;
			if (nilAssets != null)
			{
				_spriteRenderer.sprite = nilAssets.mountain;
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
			levelPrefabContainer.nilPrefabs.mountainPool.PoolReusable(this);
		}
	}
}
