/*
 * Scrolls its object left at 45 units a second and destroys it once it has been seen and then left
 * every camera.
 */
using UnityEngine;

public class ForegroundSlice : MonoBehaviour
{
	private bool didAppearOnCamera;



	
	private void Update()
	{
		transform.position += new Vector3(-1, 0, 0) * 45.0f * Time.deltaTime;
	}
	
	
	private void OnBecameVisible()
	{
		didAppearOnCamera = true;
	}
	
	
	private void OnBecameInvisible()
	{
		if (didAppearOnCamera)
			Destroy(gameObject);
	}
}
