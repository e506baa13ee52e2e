/*
 * Pooled forest piece that uses the Nil forest sprite, tinted only when its layer type is
 * NIL_FOREST_BACK; other assets are ignored. Reuse reapplies the current assets, and recycling
 * returns it to the pool keyed by its own layer type, the same key the generator draws from.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class NilForestSlice : BackgroundLayer, IPoolable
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
				_spriteRenderer.sprite = nilAssets.forest;
				if (layerType == LayerType.NIL_FOREST_BACK)
				{
					_spriteRenderer.color = nilAssets.backForestTintColor;
				}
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
			levelPrefabContainer.nilPrefabs.forestPool[layerType].PoolReusable(this);
		}
	}
}
