/*
 * Spawns random foreground props on a timer. A coroutine started in Start first waits between
 * minInterval and maxInterval seconds and then loops forever. On each pass, if the game has
 * started, isn't paused and isn't on the bonus level, it instantiates a random prefab for the
 * current level at a fixed spot under this object.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class ForegroundGenerator : View
	{
		public GameObject[] istanbulForegroundObjectPrefabs;
		public GameObject[] egyptForegroundObjectPrefabs;

		
		public float minInterval = 10f;
		public float maxInterval = 20f;
		
		
		
		[Inject]
		public GameProgressData gameProgressData { get; set; }
		
		
		
		protected override void Start()
		{
			base.Start();
			
			StartCoroutine(SpawnForegroundObjects());
		}
		
		
		
		
		
		private System.Collections.IEnumerator SpawnForegroundObjects()
		{
			yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
			
			while (true)
			{
				if (gameProgressData.didGameStart && !gameProgressData.isGamePaused && gameProgressData.currentLevel != Level.BONUS)
				{
					// Every level other than ISTANBUL uses the Egypt prefabs; the bonus level
					// never reaches this line.
					GameObject[] foregroundPrefabs = (gameProgressData.currentLevel == Level.ISTANBUL) ? istanbulForegroundObjectPrefabs : egyptForegroundObjectPrefabs;
					
					GameObject newForeground = (GameObject)Instantiate(foregroundPrefabs[Random.Range(0, foregroundPrefabs.Length)], Vector3.zero, Quaternion.identity);
					
					newForeground.transform.parent = transform;
					newForeground.transform.localPosition = new Vector3(11f, -4f, -9f);
				}

				// This wait follows every pass, whether or not something spawned, so the game
				// state is polled at this random interval.
				yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
			}
		}
	}
}
