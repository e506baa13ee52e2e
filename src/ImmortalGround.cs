/*
 * Each frame, keeps this object under the player horizontally, pinned at y and z zero, and stops
 * following once the player reference is null.
 */
using UnityEngine;

public class ImmortalGround : MonoBehaviour 
{
    public Transform player;

	void Update () 
    {
	    if (player != null) {
            transform.position = new Vector3(player.position.x, 0f, 0f);
        }
	}
}
