/*
 * Once, in Awake, sets the x scale to the screen width in pixels times ratio.
 */
using UnityEngine;

public class ScreenSizeMatcher : MonoBehaviour 
{
	public float ratio = 1.0f;
	
	// Use this for initialization
	void Awake() 
	{
		transform.localScale = new Vector3(Screen.width * ratio, transform.localScale.y, transform.localScale.z);
	}
}
