/// <summary>
/// Wraps the object back to local x 20 once it moves past -20.
/// </summary>
public class WaterReset : UnityEngine.MonoBehaviour
{
	private void Update()
	{
		if (transform.localPosition.x < -20f)
		{
			transform.localPosition = new UnityEngine.Vector3(20f, transform.localPosition.y, transform.localPosition.z);
		}
	}
}
