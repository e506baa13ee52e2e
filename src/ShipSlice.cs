/*
 * An Istanbul ship sprite holder that ShipGenerator instantiates rather than takes from a pool.
 * Start picks a random ship sprite from the current Istanbul assets and remembers its index.
 * OnLevelChange shows the same variant from new assets. RecycleSelf destroys the object, and the
 * pool preparation methods do nothing.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class ShipSlice : BackgroundLayer, IPoolable
	{
		private int _shipSpriteArrayIndex;

		

		[Inject]
		public LevelAssetContainer levelAssetContainer { get; set; }





		protected override void Awake()
		{
			base.Awake();
			
			// Cached here because OnLevelChange sets the sprite through this reference.
			_spriteRenderer = GetComponent<SpriteRenderer>();
		}


		
		
		protected override void Start()
		{
			base.Start();
			
			IstanbulAssets istanbulLevelAssets = levelAssetContainer.currentLevelAssets as IstanbulAssets;
			
			if (istanbulLevelAssets != null)
			{
				Sprite[] ships = istanbulLevelAssets.ships;
				
				// The upper bound is exclusive: with 4 ships the index is 0 to 3.
				_shipSpriteArrayIndex = Random.Range(0, ships.Length);
				((SpriteRenderer)renderer).sprite = ships[_shipSpriteArrayIndex];
			}
		}
		
		
		
		
		public override void OnLevelChange(LevelAssets newAssets)
		{
			IstanbulAssets newIstanbulAssets = newAssets as IstanbulAssets;
			
			if (newIstanbulAssets != null)
			{
				_spriteRenderer.sprite = newIstanbulAssets.ships[_shipSpriteArrayIndex];
			}
		}
		
		
		
		#region POOL
		public bool isPooled { get; set; }

		public void PrepareForPool()
		{

		}



		public void PrepareForReuse()
		{

		}



		public void RecycleSelf()
		{
			Destroy(gameObject);
		}
		#endregion
	}
}
