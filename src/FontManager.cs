/*
 * Loads two font assets from Resources when the manager is constructed; a property stays null if
 * its load finds nothing or the asset is not a Font.
 */
namespace net.fendenor.mobile.evliya
{
	using UnityEngine;

	public class FontManager {
		public Font midFont { get; private set; }
		public Font bigFont { get; private set; }

		public FontManager () {
			midFont = Resources.Load ("Fonts/20_Mid/CooperBlacktr_20_Mid") as Font;
			bigFont = Resources.Load ("Fonts/26_Big/CooperBlacktr_26_Big") as Font;
		}
	}
}
