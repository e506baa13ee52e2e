/*
 * Purchase screen that hides itself on close and passes the pressed item's id to the purchase
 * manager when a buy button is pressed.
 */
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class InAppPurchaseView : View 
	{
        [Inject]
        public InAppPurchaseManager inAppPurchaseManager { get; set; }   

		public void CloseButtonPressed ()
		{
			gameObject.SetActive (false);
		}

		public void BuyButtonPressed (InAppPurchaseItem iapItem)
		{
			inAppPurchaseManager.BuyItem(iapItem.id);
		}
	}
}
