/*
 * Holds the sprite references for the Egypt level, extending LevelAssets with arrays of decoration
 * and statue sprites and a paired ground and column sprite.
 */
using System;
using UnityEngine;

namespace net.fendenor.mobile.evliya {
	public class EgyptAssets : LevelAssets {
		public Sprite[] decorations;
		public Sprite[] statues;
		public ColumnSpriteInfo column;
		public Sprite forest;
		public Sprite grass;
		public Sprite sandHill;
		public Sprite fog;

		[System.Serializable] public class ColumnSpriteInfo {
			public Sprite ground;
			public Sprite column;
		}
	}
}
