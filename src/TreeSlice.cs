/*
 * Pooled tree piece that picks a random sprite from the Nil tree array on reuse and raises its
 * sorting order by the picked index. On a level change it keeps the same index with the new tree
 * array, and recycling returns it to the tree pool.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class TreeSlice : BackgroundLayer, IPoolable
	{
		[Inject]
		public LevelPrefabContainer levelPrefabContainer { get; set; }

		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }

		private int _treeSpriteArrayIndex;

		/// <summary>
		/// Prefab sorting order captured in Awake, and each offset is added to it rather than to
		/// the current order. For example, base 5 with index 2 always gives 7.
		/// </summary>
		private int _initialOrderInLayer;

		protected override void Awake()
		{
			base.Awake();
			_initialOrderInLayer = _spriteRenderer.sortingOrder;
		}

		public override void OnLevelChange(LevelAssets newAssets)
		{
			NilAssets nilAssets = newAssets as NilAssets;
			if (nilAssets != null)
			{
				_spriteRenderer.sprite = nilAssets.trees[_treeSpriteArrayIndex];
				_spriteRenderer.sortingOrder = _initialOrderInLayer + _treeSpriteArrayIndex;
			}
		}

		public bool isPooled { get; set; }

		public void PrepareForPool()
		{
		}

		public void PrepareForReuse()
		{
			NilAssets nilAssets = levelAssetContainer.currentLevelAssets as NilAssets;
			if (nilAssets != null)
			{
				Sprite[] trees = nilAssets.trees;
				// The upper bound is exclusive for integers, so the index always falls inside the
				// array.
				_treeSpriteArrayIndex = UnityEngine.Random.Range(0, trees.Length);
				((SpriteRenderer)renderer).sprite = trees[_treeSpriteArrayIndex];
				((SpriteRenderer)renderer).sortingOrder = _initialOrderInLayer + _treeSpriteArrayIndex;
			}
		}

		public void RecycleSelf()
		{
			levelPrefabContainer.nilPrefabs.treePool.PoolReusable(this);
		}
	}
}
