/*
 * Shows one character feature's current value, lit level stars and next price, and raises its
 * level by spending the player's gold or potion. SetView must run first: it stores the feature and
 * the two shop views, then refreshes the display. EnhancePressed relies on those stored fields. It
 * opens the matching shop view when the player cannot pay. A successful upgrade raises the level,
 * takes the price, saves both the player model and the character data, refreshes the display, then
 * sends a spending event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Shows one upgradable feature of the character (life or axe) and upgrades it when the player
	/// can pay; otherwise opens the purchase view for the currency of the price.
	/// </summary>
	public class CharacterImprovementView : strange.extensions.mediation.impl.View
	{
		public Text valueText;
		public Text cost;
		public Image costIcon;
		public Button enhanceButton;
		public Sprite goldIcon;
		public Sprite elixirIcon;
		public List<GameObject> stars = new List<GameObject>();

		[Inject]
		public PlayerModel playerModel { get; set; }

		[Inject]
		public CharacterManager characterManager { get; set; }

		[Inject]
		public IKontagentService kontagentService { get; set; }

		private GameCharacter.Feature _feature;
		private InAppPurchaseView _goldPurchaseView;
		private InAppPurchaseView _potionPurchaseView;

		public void SetView(GameCharacter.Feature feature, InAppPurchaseView goldPurchaseView, InAppPurchaseView potionPurchaseView)
		{
			_feature = feature;
			_goldPurchaseView = goldPurchaseView;
			_potionPurchaseView = potionPurchaseView;
			SetDynamicProperties();
		}

		/// <summary>
		/// The player pays the price of the current level, then the level goes up.
		/// </summary>
		public void EnhancePressed()
		{
			if (_feature.reachedMaxLevel) {
				return;
			}
			string price = _feature.price;
			int priceAmount = ResourceUtil.GetPriceFromPriceString(price);
			PaymentResource resourceType = ResourceUtil.GetPaymentResourceFromPriceString(price);
			// The price string yields both the amount and the currency, and the player's balance
			// in that same currency is compared, so an exact balance is enough to pay.
			if (ResourceUtil.GetPlayerResourceAmount(price, playerModel) >= priceAmount) {
				int previousLevel = _feature.level;
				// The level rises before the price is taken, and previousLevel keeps the old value
				// for the event sent afterwards.
				_feature.SetLevel(_feature.level + 1);
				if (resourceType == PaymentResource.GOLD) {
					playerModel.DecreaseGold(priceAmount);
				} else {
					playerModel.DecreasePotion(priceAmount);
				}
				playerModel.SavePlayerModel();
				characterManager.Save();
				SetDynamicProperties();
				kontagentService.SendEvent("Spending", _feature.level.ToString(), priceAmount.ToString(), _feature.type.ToString(), null, previousLevel.ToString());
			} else if (resourceType == PaymentResource.GOLD) {
				_goldPurchaseView.gameObject.SetActive(true);
			} else {
				_potionPurchaseView.gameObject.SetActive(true);
			}
		}

		private void SetDynamicProperties()
		{
			valueText.text = _feature.currentValue.ToString();
			// Stars are only ever switched on, up to the lower of the level and the star count;
			// with level 2 and three stars, the first two show.
			for (int i = 0; i < stars.Count && i < _feature.level; i++) {
				stars[i].SetActive(true);
			}
			if (_feature.reachedMaxLevel) {
				// Hiding the cost text's parent also hides the currency icon that sits beside it.
				cost.transform.parent.gameObject.SetActive(false);
				MenuUtil.DisableButton(enhanceButton);
			} else {
				cost.text = ResourceUtil.GetPriceFromPriceString(_feature.price).ToString("N0");
				costIcon.sprite = ResourceUtil.GetPaymentResourceFromPriceString(_feature.price) == PaymentResource.GOLD ? goldIcon : elixirIcon;
			}
		}
	}
}
