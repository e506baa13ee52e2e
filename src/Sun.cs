/*
 * Sets the sun sprite from each level's assets and moves the sun vertically while keeping its x
 * and z. Assets whose name contains Sunset get a height chosen by which assets component they
 * carry; all other assets use the default y of 2.7836.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class Sun : BackgroundLayer, IPoolable
	{
		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }

		public override void OnLevelChange(LevelAssets newAssets)
		{
			_spriteRenderer.sprite = newAssets.sun;
			// The checks run Egypt, then Istanbul, then Nil, and stop at the first match. An Egypt
			// sunset gives y 0.707, and a sunset asset with none of the three components keeps its
			// current height.
			if (newAssets.name.Contains("Sunset"))
			{
				EgyptAssets egyptAssets = newAssets.GetComponent<EgyptAssets>();
				if (egyptAssets != null)
				{
					transform.localPosition = new Vector3(transform.localPosition.x, 0.707f, transform.localPosition.z);
					return;
				}
				IstanbulAssets istanbulAssets = newAssets.GetComponent<IstanbulAssets>();
				if (istanbulAssets != null)
				{
					transform.localPosition = new Vector3(transform.localPosition.x, 0.9f, transform.localPosition.z);
					return;
				}
				NilAssets nilAssets = newAssets.GetComponent<NilAssets>();
				if (nilAssets != null)
				{
					transform.localPosition = new Vector3(transform.localPosition.x, 2.7836f, transform.localPosition.z);
				}
			}
			else
			{
				transform.localPosition = new Vector3(transform.localPosition.x, 2.7836f, transform.localPosition.z);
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
		}
	}
}
