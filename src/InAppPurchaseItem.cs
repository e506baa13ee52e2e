/*
 * Store cell that shows the amount and localized price of one purchasable item, filled in on Start
 * and refreshed when the store signals that its items have loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	public class InAppPurchaseItem : View
	{
		public InAppPurchaseItemType itemType;
		public string id;
		public Text amountText = null;
		public Text priceText = null;

        [Inject]
        public PlayerModel playerModel { get; set; }

        [Inject]
        public InAppPurchaseManager inAppPurchaseManager { get; set; }
        
        [Inject]
        public IAPItemsLoadedSignal iapItemsLoadedSignal { get; set; }

		protected override void Start ()
		{
			base.Start ();
			iapItemsLoadedSignal.AddListener (OnItemsLoad);
			SetItemParameters();
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			iapItemsLoadedSignal.RemoveListener (OnItemsLoad);
		}

		void SetItemParameters()
		{
			// N0 formats with group separators and no decimals, e.g. 10000 as 10,000 in English
			// cultures.
			amountText.text = inAppPurchaseManager.amount (id, itemType).ToString ("N0");
			string priceString = inAppPurchaseManager.localizedPriceString (id);
			// A null price, such as one read before the items load, shows "..." until OnItemsLoad
			// refills the cell.
			if(priceString == null)
			{
				priceString = "...";
			}
			priceText.text = priceString;
		}

		void OnItemsLoad ()
		{
			SetItemParameters();
		}
	}
}
