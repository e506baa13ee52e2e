/*
 * Roll booster of type ROLL. Its collect, pool and recycle hooks all do nothing, and it has no
 * pool. What it provides is its level data and its localized name and description.
 */
using System;
using net.fendenor.mobile.evliya;

namespace net.fendenor.mobile.evliya
{
	public class RollBooster : Booster
	{
		public override Collectible.Type type {
			get {
				return Type.ROLL;
			}
		}
		
		public override void OnCollect ()
		{
		}
		
		public override void PrepareForPool ()
		{
		}
		
		public override void PrepareForReuse ()
		{
		}
		
		public override void RecycleSelf ()
		{
		}

		public override string boosterName {
			get {
				return localizationManager.GetLocalizedString("RollBooster");
			}
		}
		
		public override string boosterDescription {
			get {
				return localizationManager.GetLocalizedString("RollBoosterDescription");
			}
		}
	}
}
