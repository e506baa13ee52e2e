
/*
 * Pooled sea piece whose sprite comes only from the Nil assets. On reuse it reloads from the
 * current level assets, and recycling returns it to the sea pool.
 */
namespace net.fendenor.mobile.evliya
{
	public class SeaSlice : BackgroundLayer, IPoolable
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
				_spriteRenderer.sprite = nilAssets.sea;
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
			levelPrefabContainer.nilPrefabs.seaPool.PoolReusable(this);
		}
	}
}
