/*
 * Pooled cloud sprite that takes a random image from the current level's cloud set on reuse, and
 * keeps the same index across level changes while it still fits. While it is raining, a 30% roll
 * starts a coroutine that keeps spawning the thunder prefab as a child. Pooling stops that
 * coroutine.
 */
using System.Collections;
using UnityEngine;

namespace net.fendenor.mobile.evliya 
{
	//sprites: 
	// cloud1,2,3
	public class CloudSlice : BackgroundLayer, IPoolable
	{
		public GameObject thunderPrefab;

		/// <summary>
		/// Index into the level's cloud array, kept so that a level change shows the matching cloud
		/// when the new array is long enough.
		/// </summary>
		int _cloudSpriteArrayIndex;

		[Inject]
		public IObjectPool<CloudSlice> objectPool { get; set; }

        [Inject]
        public LevelAssetContainer levelAssetContainer { get; set; }
		
		public override void OnLevelChange(LevelAssets newAssets)
		{
			Sprite[] levelCloudSprites = newAssets.clouds;

			// An empty or missing set leaves the current sprite in place.
			if (levelCloudSprites == null || levelCloudSprites.Length == 0)
			{
				return;
			}

			// Pick another sprite if the index is out of bounds
			if (_cloudSpriteArrayIndex >= levelCloudSprites.Length)
			{
				// Example: a kept index of 4 with a 3-sprite set is replaced by a random 0 to 2.
				_cloudSpriteArrayIndex = Random.Range(0, levelCloudSprites.Length);
			}

			_spriteRenderer.sprite = levelCloudSprites[_cloudSpriteArrayIndex];

			if (gameProgressData.isRaining && ShouldSpawnThunder())
			{
				// Stopped first so a level change cannot leave two thunder loops on one cloud;
				// string-based StopCoroutine only stops coroutines that were started by name, as
				// they are here.
				StopCoroutine("SpawnThunder");
				StartCoroutine("SpawnThunder");
			}
		}
		
		bool ShouldSpawnThunder(){
			// Float Random.Range picks from [0, 100], so about 30% of calls return true.
			return Random.Range(0f, 100f) < 30f;
		}
		

		IEnumerator SpawnThunder(){

			bool shouldContinue = true;

			while (shouldContinue){
				//wait a bit before thunder
				float minThunderWait = 5.0f;
				float maxThunderWait = 8.0f;
				float waitForThunder = Random.Range(minThunderWait, maxThunderWait);
				// Each pass waits 5 to 8 seconds and spawns one thunder. After a further 0 to 3
				// seconds it continues with 80% chance, so a loop averages 1 / 0.2 = 5 thunders.
				yield return new WaitForSeconds(waitForThunder);

				//spawn the thunder
				GameObject thunderInstance = Instantiate(thunderPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				// Parented and zeroed so the thunder sits at the cloud's origin and moves with it.
				thunderInstance.transform.parent = transform;
				thunderInstance.transform.localPosition = Vector3.zero;

				// % 80 chance of another thunder
				if (Random.Range(0, 100) < 80){
					shouldContinue = true;
				}
				else{
					shouldContinue = false;
				}

				float minLightenWait = 0.0f;
				float maxLightenWait = 3.0f;
				float waitForLighten = Random.Range(minLightenWait, maxLightenWait);
				yield return new WaitForSeconds(waitForLighten);
			}
		}

		#region IPoolable implementation

		public bool isPooled { get; set; }
		
		public void PrepareForPool(){
			// Ends any thunder loop so a pooled cloud spawns nothing.
			StopAllCoroutines();
		}
		
		public void PrepareForReuse(){

			Sprite[] levelCloudSprites = levelAssetContainer.currentLevelAssets.clouds;

			if (levelCloudSprites == null || levelCloudSprites.Length == 0)
			{
				return;
			}

			// Randomize image
			_cloudSpriteArrayIndex = Random.Range(0, levelCloudSprites.Length);
			((SpriteRenderer)renderer).sprite = levelCloudSprites[_cloudSpriteArrayIndex];
			
			if (gameProgressData.isRaining && ShouldSpawnThunder())
			{
				// Unlike OnLevelChange this does not stop a loop first; it relies on
				// PrepareForPool having stopped one.
				StartCoroutine("SpawnThunder");
			}
		}
		
		public void RecycleSelf(){
			objectPool.PoolReusable(this);
		}
		
		#endregion
	}
}
