/*
 * Spawns ships every 2 to 4 seconds by default, forever and regardless of game state. Each ship is
 * instantiated at local x 11 with a random height and a depth derived from that height.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class ShipGenerator : View
	{
		public GameObject shipPrefab;
		
		public float minInterval = 2f;
		public float maxInterval = 4f;
		

		
		
		protected override void Start()
		{
			base.Start();
			
			StartCoroutine(SpawnShipObjects());
		}
		
		
		
		
		
		private System.Collections.IEnumerator SpawnShipObjects()
		{
			yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
			
			while (true)
			{
				float randomY = Random.Range(-0.65f, -1.3f);
				// Depth follows height linearly. A y of -0.65 gives z -0.5, and a y of -1.3 gives
				// z -3. A y of -0.975 is halfway, giving z -1.75.
				float posZ = Mathf.Lerp(-0.5f, -3f, Mathf.InverseLerp(-0.65f, -1.3f, randomY));
				
				GameObject newShip = (GameObject)Instantiate(shipPrefab, Vector3.zero, Quaternion.identity);
				newShip.transform.parent = transform;
				newShip.transform.localPosition = new Vector3(11f, randomY, posZ);
				
				yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
			}
		}
	}
}
