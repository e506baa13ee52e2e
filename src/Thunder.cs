/*
 * Destroys its own game object whenever OnAnimationOver is invoked.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class Thunder : MonoBehaviour
	{
		private void OnAnimationOver()
		{
			Destroy(gameObject);
		}
	}
}
