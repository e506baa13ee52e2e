/*
 * Connects the Unibill store to the shop UI. When the biller is ready, each child purchase item's
 * price label gets the store's localized price. When a purchase completes, the matching item's
 * gold or potion amount is credited to the player model and saved, and the sale is reported to the
 * analytics service. Failures and cancellations share one handler that plays a sound and closes
 * the loading widget. The four handlers are attached in Awake and detached in OnDestroy, and the
 * store is initialised only if it is not already.
 */
using UnityEngine;

namespace net.fendenor.mobile.evliya {
	public class InAppManager : strange.extensions.mediation.impl.View {
		[Inject]
		public PlayerModel playerModel { get; set; }
		
		[Inject]
		public UISoundManager uiSoundManager { get; set; } 
		
		[Inject]
		public IKontagentService kontagentService { get; set; }	

		public AudioClip paymentSuccessfullClip;
		public AudioClip paymentFailedClip;

		protected override void Awake(){
			base.Awake ();
			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseCompleteEvent += onPurchased;
			// A cancellation runs the same handler as a failure, so the user hears the failure
			// sound either way.
			Unibiller.onPurchaseCancelled += onFailed;
			if (!Unibiller.Initialised) {
				Unibiller.Initialise ();
			}
		}

		protected override void OnDestroy(){
			base.OnDestroy ();
			Unibiller.onBillerReady -= onBillerReady;
			Unibiller.onPurchaseFailed -= onFailed;
			Unibiller.onPurchaseCompleteEvent -= onPurchased;
			Unibiller.onPurchaseCancelled -= onFailed;
		}

		private void onBillerReady(UnibillState state) {
			Debug.Log ("onBillerReady:" + state);
			// Passing true includes inactive children, so hidden shop entries are priced as well.
			InAppPurchaseItem[] purchasables  = this.GetComponentsInChildren<InAppPurchaseItem> (true);
			foreach( InAppPurchaseItem purchasable in purchasables){
				 string id = purchasable.id;
				 string localizedPriceString = this.localizedPriceString(id);
				 purchasable.priceText.text = localizedPriceString;
			}
		}

		private void onPurchased(PurchaseEvent e) {
			uiSoundManager.PlayOneShot (paymentSuccessfullClip);
			SharedContext.loadingWidgetManager.CloseLoadingWidget ();
			PurchasableItem purchased = e.PurchasedItem;
			InAppPurchaseItem[] purchasables  = this.GetComponentsInChildren<InAppPurchaseItem> (true);
			foreach( InAppPurchaseItem purchasable  in purchasables){
				// Only the first child whose id equals the purchased item's Id is credited and
				// saved; the break skips any later duplicates.
				if( purchasable.id.Equals( purchased.Id )){
					if(purchasable.itemType == InAppPurchaseItemType.Gold){
						playerModel.IncreaseGold(SharedContext.inAppPurchaseManager.amount(purchasable.id, purchasable.itemType));
					}else if(purchasable.itemType == InAppPurchaseItemType.Potion){
						playerModel.IncreasePotion(SharedContext.inAppPurchaseManager.amount(purchasable.id, purchasable.itemType));
					}
					playerModel.SavePlayerModel();
					break;
				}
			}
			// The analytics event is sent even when no child item matched the purchase.
			kontagentService.SendEventWithData("AndPurchase", null, null, purchased.LocalId, purchased.localizedPriceString, kontagentService.sessionID, e.Receipt);
		}

		private void onFailed(PurchasableItem item) {
			uiSoundManager.PlayOneShot (paymentFailedClip);
			SharedContext.loadingWidgetManager.CloseLoadingWidget ();
			Debug.Log ("Purchase failed: " + item.Id);
		}

		public string localizedPriceString(string productId){
			 PurchasableItem item = Unibiller.GetPurchasableItemById(productId);
			 if(item != null){
			 	return item.localizedPriceString;
			 }
			// An id the store does not know yields null, and that null is assigned directly to the
			// price label.
			return null;
		}
	}
}
