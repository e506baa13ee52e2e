/*
 * Pooled Egypt column made of one child named Base and any number of children named Column, which
 * are found by name in Awake. Their sprites are set from EgyptAssets both on reuse and on level
 * change. Asset sets that are not Egypt leave the sprites untouched. Recycling returns the column
 * to the Egypt column pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
    public class ColumnSlice : BackgroundLayer, IPoolable
    {
		private SpriteRenderer baseSpriteRenderer;
		private SpriteRenderer[] columnSpriteRenderers;

        [Inject]
        public LevelPrefabContainer levelPrefabContainer { get; set; }

        [Inject]
        public LevelAssetContainer levelAssetContainer { get; set; }

        protected override void Awake()
        {
            base.Awake();
			
			List <SpriteRenderer> columnsSpriteRendererList = new List <SpriteRenderer> ();
			SpriteRenderer[] spriteRendererArray = GetComponentsInChildren <SpriteRenderer> ();
			
			foreach (SpriteRenderer sprite in spriteRendererArray) 
			{
				// The name match is exact. GetComponentsInChildren also returns this object's own
				// renderer and skips inactive children.
				if (sprite.name.Equals ("Column")) 
				{
					columnsSpriteRendererList.Add (sprite);
				} 
				else if (sprite.name.Equals ("Base")) 
				{
					// If several renderers are named Base, the last one found wins; if there is
					// none, SetSprites throws on the null field.
					baseSpriteRenderer = sprite;
				}
			}
			columnSpriteRenderers = columnsSpriteRendererList.ToArray ();
        }

        public override void OnLevelChange(LevelAssets newAssets)
        {
            // as yields null for other asset types, and SetSprites skips null.
            SetSprites (newAssets as EgyptAssets);
        }

		private void SetSprites(EgyptAssets assets){

			if (assets != null) {
				
				EgyptAssets.ColumnSpriteInfo columnSprites = assets.column;

				// Base
				baseSpriteRenderer.sprite = columnSprites.ground;
				
				// "Columns"
				foreach (SpriteRenderer columnSprite in columnSpriteRenderers) 
				{
					columnSprite.sprite = columnSprites.column;
				}
			}
		}


        #region IPoolable implementation

        public bool isPooled { get; set; }

        public void PrepareForPool()
        {
        }

        public void PrepareForReuse()
        {
			// Reuse takes whatever level is current, so a pooled column picks up a level change it
			// missed while inactive.
			SetSprites(levelAssetContainer.currentLevelAssets as EgyptAssets);
        }

        public void RecycleSelf()
        {
			levelPrefabContainer.egyptPrefabs.columnPool.PoolReusable(this);
        }

        #endregion
    }
}
