/*
 * Pooled Egypt decoration that picks a random sprite from EgyptAssets.decorations on reuse and
 * keeps that index when the level changes. Other asset types leave it untouched. Recycling returns
 * it to the Egypt decoration pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	public class DecorationSlice : BackgroundLayer, IPoolable
	{
		/// <summary>
		/// Starts at 0, so a level change before any reuse shows the first decoration.
		/// </summary>
		int _decorationSpriteArrayIndex = 0;

        [Inject]
        public LevelPrefabContainer levelPrefabContainer { get; set; }

        [Inject]
        public LevelAssetContainer levelAssetContainer { get; set; }
		
		public override void OnLevelChange(LevelAssets newAssets)
		{
            EgyptAssets assets = newAssets as EgyptAssets;
            if (assets != null)
            {
                // Requires the new decorations array to be longer than the kept index; a shorter
                // array throws IndexOutOfRangeException.
                _spriteRenderer.sprite = assets.decorations [_decorationSpriteArrayIndex];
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
                Sprite[] decorationSprites = assets.decorations;

                // Integer Random.Range excludes the upper bound, giving 0 to Length-1. With an
                // empty array it returns 0 and the next line throws.
                _decorationSpriteArrayIndex = Random.Range(0, decorationSprites.Length);
                renderer.GetComponent<SpriteRenderer>().sprite = decorationSprites[_decorationSpriteArrayIndex];
            }
        }

        public void RecycleSelf()
        {
			levelPrefabContainer.egyptPrefabs.decorationPool.PoolReusable(this);
        }

        #endregion
    }
}
