/*
 * Connects Unibill purchase events to the player model, sounds, loading widget, analytics and
 * signals, and maps fixed product ids to gold or potion amounts. PostConstruct does its work once
 * per instance: it re-subscribes handlers to the static Unibiller events, initialises Unibiller if
 * needed, loads two audio clips and builds the amount tables. BuyItem shows the loading widget and
 * starts a purchase. Unibiller later calls onPurchased or onFailed, which close the widget, play a
 * clip and, on success, credit the player by looking the product id up in the tables.
 * PostConstruct must run before amount, GetItemToAchieve, GetMaxAmountThatCanBeBought or any
 * purchase callback, because those read the tables it builds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace net.fendenor.mobile.evliya
{
    public class InAppPurchaseManager : EvliyaService
    {
        [Inject]
        public PlayerModel playerModel { get; set; }

        [Inject]
        public UISoundManager uiSoundManager { get; set; }

        [Inject]
        public IKontagentService kontagentService { get; set; }

        [Inject]
        public IAPItemsLoadedSignal iapItemsLoadedSignal { get; set; }

        [Inject]
        public InAppPurchaseSucceededSignal inAppPurchaseSucceededSignal { get; set; }

        [Inject]
        public InAppPurchaseFailedSignal inAppPurchaseFailedSignal { get; set; }

        [Inject]
        public LoadingWidgetManager loadingWidgetManager { get; set; }

        private AudioClip _paymentSuccessfullClip;

        private AudioClip _paymentFailedClip;

        /// <summary>
        /// Maps each product id to the amount it grants. Both tables are built once by
        /// SetIAPItemAmounts and then only read.
        /// </summary>
        private Dictionary<string, int> _goldAmountDictionary;
        private Dictionary<string, int> _potionAmountDictionary;

        public InAppPurchaseManager()
        {

        }

        /// <summary>
        /// Detaches this instance's handlers from the static Unibiller events.
        /// </summary>
        ~InAppPurchaseManager()
        {
            RemoveUnibillListeners();
        }

        [PostConstruct]
        public void PostConstruct()
        {
            if (didPostConstructed)
                return;

            didPostConstructed = true;

            // Removing the handlers before adding them means each event calls this instance's
            // handlers once. A -= on a handler that is not subscribed does nothing.
            RemoveUnibillListeners();

            Unibiller.onBillerReady += onBillerReady;
            Unibiller.onPurchaseFailed += onFailed;
            Unibiller.onPurchaseCompleteEvent += onPurchased;
            // Cancellation shares the failure handler, so a cancelled purchase plays the failure
            // clip and dispatches the failed signal.
            Unibiller.onPurchaseCancelled += onFailed;

            if (!Unibiller.Initialised)
            {
                Unibiller.Initialise();
            }

            if (_paymentSuccessfullClip == null)
                _paymentSuccessfullClip = Resources.Load("Audio/EC_ALISVERIS_BASARILI") as AudioClip;

            if (_paymentFailedClip == null)
                _paymentFailedClip = Resources.Load("Audio/EC_ALISVERIS_BASARISIZ") as AudioClip;

            SetIAPItemAmounts();
        }

        private void RemoveUnibillListeners()
        {
            Unibiller.onBillerReady -= onBillerReady;
            Unibiller.onPurchaseFailed -= onFailed;
            Unibiller.onPurchaseCompleteEvent -= onPurchased;
            Unibiller.onPurchaseCancelled -= onFailed;
        }

        /// <summary>
        /// The state argument is ignored. The items-loaded signal is dispatched whenever the biller
        /// reports ready.
        /// </summary>
        private void onBillerReady(UnibillState state)
        {
            iapItemsLoadedSignal.Dispatch();
        }

        private void onPurchased(PurchaseEvent e)
        {
            uiSoundManager.PlayOneShot(_paymentSuccessfullClip);
            loadingWidgetManager.CloseLoadingWidget();

            PurchasableItem item = e.PurchasedItem;
            // Credits the player by item.Id. If the id is in neither table, nothing is credited
            // and no success signal is sent, but the sound, widget close and analytics event above
            // and below still happen.
            UpdatePlayerModel(item.Id);

            kontagentService.SendEventWithData("AndPurchase", null, null, item.LocalId, item.localizedPriceString, kontagentService.sessionID, e.Receipt);
        }

        private void onFailed(PurchasableItem item)
        {
            uiSoundManager.PlayOneShot(_paymentFailedClip);
            inAppPurchaseFailedSignal.Dispatch();
            loadingWidgetManager.CloseLoadingWidget();
        }

        /// <summary>
        /// Gold is checked first. The potion table is searched only when no gold key matched.
        /// </summary>
        private void UpdatePlayerModel(string itemId)
        {
            if (!CheckDictionaryForItem(itemId, InAppPurchaseItemType.Gold))
            {
                CheckDictionaryForItem(itemId, InAppPurchaseItemType.Potion);
            }
        }

        /// <summary>
        /// Scans the keys for an exact match. On a match it adds the amount, saves the player model
        /// and dispatches success with the item type. It returns false when no key matches.
        /// </summary>
        private bool CheckDictionaryForItem(string itemId, InAppPurchaseItemType itemType)
        {
            Dictionary<string, int> targetIAPAmountDictionary = itemType == InAppPurchaseItemType.Gold ? _goldAmountDictionary : _potionAmountDictionary;
            foreach (string key in targetIAPAmountDictionary.Keys)
            {
                if (string.Equals(key, itemId))
                {
                    if (itemType == InAppPurchaseItemType.Gold)
                    {
                        playerModel.IncreaseGold(targetIAPAmountDictionary[key]);
                    }
                    else
                    {
                        playerModel.IncreasePotion(targetIAPAmountDictionary[key]);
                    }

                    playerModel.SavePlayerModel();
                    inAppPurchaseSucceededSignal.Dispatch(itemType);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when Unibiller has no item with this id.
        /// </summary>
        public string localizedPriceString(string productId)
        {
            PurchasableItem item = Unibiller.GetPurchasableItemById(productId);
            if (item != null)
            {
                return item.localizedPriceString;
            }
            return null;
        }

        /// <summary>
        /// An unknown id yields 0, because TryGetValue sets result to the default value when the
        /// key is missing.
        /// </summary>
        public int amount(string productId, InAppPurchaseItemType itemType)
        {
            int result = 0;
            if (itemType == InAppPurchaseItemType.Gold)
            {
                _goldAmountDictionary.TryGetValue(productId, out result);
            }
            else
            {
                _potionAmountDictionary.TryGetValue(productId, out result);
            }

            return result;
        }

        /// <summary>
        /// Returns false, without opening the widget, if Unibiller is not initialised. True only
        /// means a purchase was started; the outcome arrives later through onPurchased or onFailed.
        /// </summary>
        public bool BuyItem(string itemId)
        {
            if (Unibiller.Initialised)
            {
                loadingWidgetManager.OpenLoadingWidget(null, 0.5f);
                Unibiller.initiatePurchase(itemId, string.Empty);
                return true;
            }

            return false;
        }

        public bool BuyItemToAchieve(int neededAmount, InAppPurchaseItemType itemType)
        {
            string itemId = GetItemToAchieve(neededAmount, itemType);
            // Returns false when no single pack covers the needed amount.
            return itemId != null ? BuyItem(itemId) : false;
        }

        /// <summary>
        /// Finds the smallest pack whose amount is at least neededAmount, with 0 meaning no
        /// candidate yet. For 7000 gold, 2500 and 5000 are too small, 10000 is taken, and 25000 and
        /// 100000 are not smaller, giving Chip003. A need above the largest pack, such as 200000,
        /// returns null. A need of 0 or less returns the smallest pack.
        /// </summary>
        public string GetItemToAchieve(int neededAmount, InAppPurchaseItemType itemType)
        {
            string result = null;
            Dictionary<string, int> targetIAPAmountDictionary = itemType == InAppPurchaseItemType.Gold ? _goldAmountDictionary : _potionAmountDictionary;
            int minAmountInDictionary = 0;
            foreach (string key in targetIAPAmountDictionary.Keys)
            {
                int value = targetIAPAmountDictionary[key];
                if (value >= neededAmount)
                {
                    if (minAmountInDictionary == 0 || value < minAmountInDictionary)
                    {
                        minAmountInDictionary = value;
                        result = key;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the largest single pack amount, or 0 for an empty table. With the amounts set
        /// below, that is 100000 for gold and 250 for potions.
        /// </summary>
        public int GetMaxAmountThatCanBeBought(InAppPurchaseItemType itemType)
        {
            int result = 0;
            Dictionary<string, int> targetIAPAmountDictionary = itemType == InAppPurchaseItemType.Gold ? _goldAmountDictionary : _potionAmountDictionary;
            foreach (var value in targetIAPAmountDictionary.Values)
            {
                if (value > result)
                    result = value;
            }
            return result;
        }

        /// <summary>
        /// Each table is built only when it is still null, so repeated calls leave existing tables
        /// unchanged.
        /// </summary>
        public void SetIAPItemAmounts()
        {
            if (_goldAmountDictionary == null)
            {
                _goldAmountDictionary = new Dictionary<string, int>();
                _goldAmountDictionary.Add("net.fendenor.EvliyaCelebi.Chip001", 2500);
                _goldAmountDictionary.Add("net.fendenor.EvliyaCelebi.Chip002", 5000);
                _goldAmountDictionary.Add("net.fendenor.EvliyaCelebi.Chip003", 10000);
                _goldAmountDictionary.Add("net.fendenor.EvliyaCelebi.Chip004", 25000);
                _goldAmountDictionary.Add("net.fendenor.EvliyaCelebi.Chip005", 100000);
            }

            if (_potionAmountDictionary == null)
            {
                _potionAmountDictionary = new Dictionary<string, int>();
                _potionAmountDictionary.Add("net.fendenor.EvliyaCelebi.Elixir001", 10);
                _potionAmountDictionary.Add("net.fendenor.EvliyaCelebi.Elixir002", 25);
                _potionAmountDictionary.Add("net.fendenor.EvliyaCelebi.Elixir003", 50);
                _potionAmountDictionary.Add("net.fendenor.EvliyaCelebi.Elixir004", 100);
                _potionAmountDictionary.Add("net.fendenor.EvliyaCelebi.Elixir005", 250);
            }
        }
    }
}
