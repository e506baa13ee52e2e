/*
 * Holds the asset component for the level currently in use.
 */
namespace net.fendenor.mobile.evliya
{
	public class LevelAssetContainer
	{
		public LevelAssets currentLevelAssets;
	}
}
