/*
 * DeathPopup passes Potion when buying the potions a revive is missing.
 */
namespace net.fendenor.mobile.evliya
{
	public enum InAppPurchaseItemType
	{
		Gold,
		Potion
	}
}
