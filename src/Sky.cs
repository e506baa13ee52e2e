
/*
 * Background sky that takes each level's sky sprite; pool entry and recycling do nothing.
 */
namespace net.fendenor.mobile.evliya
{
	public class Sky : BackgroundLayer, IPoolable
	{
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }

		public override void OnLevelChange(LevelAssets newAssets)
		{
			_spriteRenderer.sprite = newAssets.sky;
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
		}
	}
}
