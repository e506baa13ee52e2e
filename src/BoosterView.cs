/*
 * Displays one upgradable booster in a menu and handles buying its next level. Start fills the
 * static name and icon, then SetDynamicProperties fills the description, stars and price.
 * EnhanceBoosterPressed spends gold or potion when the player has enough, saves both the player
 * and booster levels, refreshes the view and sends a Spending event. When the player lacks the
 * resource, it opens the purchase view for that resource instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	public class BoosterView : strange.extensions.mediation.impl.View
	{
		public Image icon;
		public Text boosterNameText;
		public Text descriptionText;
		public Text cost;
		public Image costIcon;
		public Button enhanceButton;
		public Booster booster;
		public InAppPurchaseView goldView;
		public InAppPurchaseView potionView;
		public Sprite goldIcon;
		public Sprite elixirIcon;
		public List<GameObject> stars = new List<GameObject>();

		[Inject]
		public PlayerModel playerModel { get; set; }

		[Inject]
		public IKontagentService kontagentService { get; set; }

		[Inject]
		public BoosterManager boosterManager { get; set; }

		protected override void Start()
		{
			base.Start();
			SetBoosterProperties ();
		}

		public void EnhanceBoosterPressed (Button sender)
		{
			string price = this.booster.price;
			// ResourceUtil turns the one price string into both an amount and a payment resource.
			int priceAmount = ResourceUtil.GetPriceFromPriceString(price);
			int currentResource = ResourceUtil.GetPlayerResourceAmount(price, playerModel);
			PaymentResource resourceType = ResourceUtil.GetPaymentResourceFromPriceString(price);
			if (currentResource >= priceAmount) {
				// Kept for the Spending event, next to the level that SetBoosterLevel returns.
				int previousLevel = this.booster.level;
				int level = this.booster.SetBoosterLevel (this.booster.level+1);
				if (resourceType == PaymentResource.GOLD) {
					playerModel.DecreaseGold (priceAmount);
				} else {
					playerModel.DecreasePotion (priceAmount);
				}
				// Both the player model and the booster manager are saved at once, so the spend
				// and the upgrade are stored together.
				playerModel.SavePlayerModel ();
				boosterManager.SetBoosterLevel (this.booster.name, this.booster.level);
				boosterManager.Save ();
				SetDynamicProperties ();
				kontagentService.SendEvent ("Spending", level.ToString(), priceAmount.ToString(), booster.type.ToString (), null, previousLevel.ToString ());
			} else {
				// Nothing is spent; the purchase view for the lacking resource is opened instead.
				if(resourceType == PaymentResource.GOLD) {
					goldView.gameObject.SetActive(true);
				} else {
					potionView.gameObject.SetActive (true);
				}
			}
		}

		private void SetDynamicProperties(){
			// The description is a format string whose {0} receives the duration.
			descriptionText.text = string.Format (booster.boosterDescription, booster.duration.ToString ());
			ShowBoosterLevel (booster.level);
			string price = string.Empty;
			// At max level the price block is hidden and the button disabled, so no further
			// purchase can start.
			if (booster.IsBoosterAtMaxLevel ()) {
				cost.transform.parent.gameObject.SetActive (false);
				MenuUtil.DisableButton (enhanceButton);
			} else {
				price = this.booster.price;
				cost.text = ResourceUtil.GetPriceFromPriceString (price).ToString ("N0");
				var resourceType = ResourceUtil.GetPaymentResourceFromPriceString(price);
				if (resourceType == PaymentResource.GOLD) {
					costIcon.sprite = goldIcon;
				} else {
					costIcon.sprite = elixirIcon;
				}
			}
		}

		private void SetBoosterProperties(){
			if (this.booster) {
				this.icon.sprite = this.booster.description.iconSprite;
				this.boosterNameText.text = this.booster.boosterName;
				SetDynamicProperties();
			}
		}

		private void ShowBoosterLevel(int level)
		{
			// Stars are only turned on, capped by both the list length and the level. For example,
			// level 3 with five stars activates stars 0 to 2.
			for (int i = 0; i < this.stars.Count && i < level; i++) {
				this.stars[i].SetActive(true);
			}
		}
	}
}
