/*
 * Pooled Egypt fog layer whose single sprite is set from EgyptAssets.fog both on reuse and on
 * level change. Any other asset type leaves the sprite as it is. Recycling returns the slice to
 * the Egypt fog pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	public class FogSlice : BackgroundLayer, IPoolable
	{
        [Inject]
        public LevelPrefabContainer levelPrefabContainer { get; set; }

        [Inject]
        public LevelAssetContainer levelAssetContainer { get; set; }
		
		public override void OnLevelChange(LevelAssets newAssets)
		{
            EgyptAssets assets = newAssets as EgyptAssets;
            if (assets != null)
            {
                _spriteRenderer.sprite = assets.fog;
            }
		}


        #region IPoolable implementation

        public bool isPooled { get; set; }

        public void PrepareForPool()
        {
        }

        public void PrepareForReuse()
        {
            EgyptAssets assets = levelAssetContainer.currentLevelAssets as EgyptAssets;
            if (assets != null)
            {
                // Reading the current level on reuse lets a pooled slice pick up a level change it
                // missed while inactive.
                _spriteRenderer.sprite = assets.fog;
            }
        }

        public void RecycleSelf()
        {
			levelPrefabContainer.egyptPrefabs.fogPool.PoolReusable(this);
        }

        #endregion
    }
}
