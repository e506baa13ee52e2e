/*
 * Each LateUpdate, adds this object's movement since the previous frame to every camera in
 * otherCameras. Only the axes enabled by syncAxisX and syncAxisY are copied, and by default that
 * is only y.
 */
using UnityEngine;

public class SyncCamera : MonoBehaviour 
{
	public Camera[] otherCameras;
	public bool syncAxisX = false;
	public bool syncAxisY = true;
	
	private Vector3 _previousPosition = Vector3.zero;
	
	void Start()
	{
		_previousPosition = transform.position;
	}
	
	private void LateUpdate()
	{
		Vector3 delta = transform.position - _previousPosition;
		_previousPosition = transform.position;
		if (!syncAxisX)
		{
			delta.x = 0;
		}
		if (!syncAxisY)
		{
			delta.y = 0;
		}
		
		foreach (Camera otherCamera in otherCameras)
		{
			otherCamera.transform.position += delta;
		}
	}
}
