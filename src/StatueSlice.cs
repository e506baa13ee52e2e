/*
 * A pooled Egypt statue whose type picks its sprite. SetType records the type and the matching
 * index into EgyptAssets.statues. OnLevelChange and PrepareForReuse reapply that index from the
 * given or current Egypt assets. RecycleSelf returns the slice to the statue pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class StatueSlice : BackgroundLayer, IPoolable
	{
		/// <summary>
		/// The values double as array indices: ONE is 0 and TWO is 1, so statues needs at least two
		/// sprites.
		/// </summary>
		public enum Type
		{
			ONE,
			TWO,
		}


		private int _statueSpriteArrayIndex;
		
		
		
		public Type type { get; private set; }
		

		

		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }
		
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }





		public void SetType(Type newType)
		{
			EgyptAssets egyptAssets = levelAssetContainer.currentLevelAssets as EgyptAssets;
			
			_statueSpriteArrayIndex = (int)newType;
			
			if (egyptAssets != null)
			{
				_spriteRenderer.sprite = egyptAssets.statues[_statueSpriteArrayIndex];
			}
			
			// The type is stored even when the current assets aren't Egypt and no sprite was set.
			type = newType;
		}
		
		

		public override void OnLevelChange(LevelAssets newAssets)
		{
			EgyptAssets egyptAssets = newAssets as EgyptAssets;
			
			if (egyptAssets != null)
			{
				_spriteRenderer.sprite = egyptAssets.statues[_statueSpriteArrayIndex];
			}
		}
		


		#region POOL
		public bool isPooled { get; set; }
		
		
		public void PrepareForPool()
		{
			
		}
		
		
		/// <summary>
		/// Restores the sprite for the slice's previous type; StatueGenerator then calls SetType to
		/// choose the new type.
		/// </summary>
		public void PrepareForReuse()
		{
			EgyptAssets egyptAssets = levelAssetContainer.currentLevelAssets as EgyptAssets;
			
			if (egyptAssets != null)
			{
				_spriteRenderer.sprite = egyptAssets.statues[_statueSpriteArrayIndex];
			}
		}
		
		
		public void RecycleSelf()
		{
			levelPrefabContainer.egyptPrefabs.statuePool.PoolReusable(this);
		}
		#endregion
	}
}
