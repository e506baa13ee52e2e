/*
 * Decides how a revive is paid for, and reports the outcome through a one-shot callback that Show
 * stores and Close consumes. The continue button pays with gold, pays with potions, or sends the
 * player to buy the missing potions, in that order of checks. Only a paid revive saves the player
 * model and closes with true.
 */
using System;
using strange.extensions.mediation.impl;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Offers a revive for potions, or for gold when the player lacks the potions; a shortfall is
	/// bought in the shop first.
	/// </summary>
	public class DeathPopup : View
	{
		[Inject]
		public PlayerModel playerModel { get; set; }
		[Inject]
		public InAppPurchaseManager inAppPurchaseManager { get; set; }
		[Inject]
		public PotionUsedSignal potionUsedSignal { get; set; }

		public int potionPrice = 1;
		public int goldPrice = 1000;

		public int neededPotionCount { get { return potionPrice; } }
		public int neededGoldCount { get { return goldPrice; } }

		private Action<bool> _onClosed;

		/// <summary>
		/// Gold is chosen only when potions fall short and gold covers the price; with 0 potions
		/// and 500 gold against 1000 this is false.
		/// </summary>
		public bool ShouldUseGoldToRespawn() {
			return playerModel.GetPotionAmount() < neededPotionCount && playerModel.GetGoldAmount() >= neededGoldCount;
		}

		public void Show(Action<bool> onClosed) {
			_onClosed = onClosed;
			gameObject.SetActive(true);
		}

		public void ContinueButtonPressed() {
			if (ShouldUseGoldToRespawn()) {
				playerModel.DecreaseGold(neededGoldCount);
			} else if (playerModel.GetPotionAmount() >= neededPotionCount) {
				playerModel.DecreasePotion(neededPotionCount);
				potionUsedSignal.Dispatch(neededPotionCount);
			} else {
				// With potionPrice 1 and 0 potions, 1 - 0 = 1 potion is bought. The return keeps
				// the popup open and skips both the save and the close.
				inAppPurchaseManager.BuyItemToAchieve(neededPotionCount - playerModel.GetPotionAmount(), InAppPurchaseItemType.Potion);
				return;
			}
			playerModel.SavePlayerModel();
			Close(true);
		}

		public void CloseButtonPressed() {
			Close(false);
		}

		private void Close(bool shouldContinue) {
			gameObject.SetActive(false);
			// The stored callback is cleared before it is called, so a second Close does nothing
			// and a Show made from inside the callback keeps its new callback.
			Action<bool> onClosed = _onClosed;
			_onClosed = null;
			if (onClosed != null) {
				onClosed(shouldContinue);
			}
		}
	}
}
