/*
 * Sprites and a back-forest tint color for the Nil level, added to the shared LevelAssets sprites.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	public class NilAssets : LevelAssets
	{
		public Sprite forest;
		
		public Sprite mountain;
		
		public Sprite sea;
		
		public Sprite[] trees;
		
		public Color backForestTintColor;
	}
}
