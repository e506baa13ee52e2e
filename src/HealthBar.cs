/*
 * Keeps one instantiated icon per remaining life under this object, adding or removing icons to
 * match the given count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class HealthBar : MonoBehaviour
	{
		public GameObject healthImagePrefab = null;
		List<GameObject> healthImages = new List<GameObject> ();

		public void UpdatePlayerLife(int currentLifeCount)
		{
			// Only the difference changes: with 3 icons and a count of 1, two icons are removed
			// from the end; with 3 icons and a count of 5, two are added.
			if (currentLifeCount < healthImages.Count) 
			{
				RemoveHealthImage (healthImages.Count - currentLifeCount);
			} 
			else if (currentLifeCount > healthImages.Count) 
			{
				AddHealthImage (currentLifeCount - healthImages.Count);
			}
		}

		void AddHealthImage (int count)
		{
			for (int i = 0; i < count; i++) 
			{
				GameObject healthImage = (GameObject)Instantiate (healthImagePrefab);
				// Passing false keeps the prefab's local layout instead of its world position.
				healthImage.transform.SetParent (gameObject.transform, false);
				healthImages.Add (healthImage);
			}
		}

		void RemoveHealthImage (int count)
		{
			for (int i = 0; i < count; i++) 
			{
				// Stops early when no icons remain, e.g. for a negative count.
				if (healthImages.Count > 0) 
				{
					GameObject healthImage = healthImages [healthImages.Count - 1];
					healthImages.Remove (healthImage);
					Destroy (healthImage);
				} 
				else 
				{
					break;
				}
			}
		}
	}
}
