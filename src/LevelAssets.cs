/*
 * Base component with the sky, sun and cloud sprites that each level's asset set shares.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class LevelAssets : MonoBehaviour
	{
		public Sprite sun;
		
		public Sprite sky;
		
		public Sprite[] clouds;
	}
}
