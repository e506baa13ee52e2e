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
			// Sunset assets are recognised by the asset object's name; each level places the sun
			// at its own height, and any other name puts it at 2.7836.
			if (newAssets.name.Contains("Sunset"))
			{
				EgyptAssets component = newAssets.GetComponent<EgyptAssets>();
				if (component != null)
				{
					base.transform.localPosition = new Vector3(base.transform.localPosition.x, 0.707f, base.transform.localPosition.z);
					return;
				}
				IstanbulAssets component2 = newAssets.GetComponent<IstanbulAssets>();
				if (component2 != null)
				{
					base.transform.localPosition = new Vector3(base.transform.localPosition.x, 0.9f, base.transform.localPosition.z);
					return;
				}
				// Sunset assets of any other type leave the height unchanged.
				NilAssets component3 = newAssets.GetComponent<NilAssets>();
				if (component3 != null)
				{
					base.transform.localPosition = new Vector3(base.transform.localPosition.x, 2.7836f, base.transform.localPosition.z);
				}
			}
			else
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, 2.7836f, base.transform.localPosition.z);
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
