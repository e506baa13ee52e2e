/*
 * Sprites for the Istanbul level, added to the sun, sky and clouds from LevelAssets.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class IstanbulAssets : LevelAssets
	{
		public Sprite[] houses;
		
		public Sprite[] hills;
		
		public Sprite[] ships;
		
		public Sprite[] bigHouses;
		
		public Sprite silhouette;
		
		public Sprite mosque;
	}
}
