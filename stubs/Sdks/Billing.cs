// Stand-in for the Unibill billing SDK: no store is reached, so every purchase answers unpaid. Only a
// test's own call (ApproveNextPurchaseForTest) makes the next purchase complete.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem {
    public string Id { get; internal set; }
    public string LocalId { get { return Id; } }
    public string localizedPriceString { get; internal set; } = "";
}

public class PurchaseEvent {
    public PurchasableItem PurchasedItem { get; internal set; }
    public string Receipt { get; internal set; }
}

public class Unibiller {
    static readonly Dictionary<string, PurchasableItem> items = new Dictionary<string, PurchasableItem>();
    static string approvedReceipt;
    public static bool Initialised { get; private set; }
    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseFailed;

    public static void Initialise() {
        Initialised = true;
        // Unlike the real Unibill, no store is contacted; onBillerReady fires during this call
        // with SUCCESS_WITH_ERRORS.
        onBillerReady?.Invoke(UnibillState.SUCCESS_WITH_ERRORS);
    }
    public static PurchasableItem GetPurchasableItemById(string unibillPurchasableId) {
        if (!items.TryGetValue(unibillPurchasableId, out PurchasableItem item))
            items[unibillPurchasableId] = item = new PurchasableItem { Id = unibillPurchasableId };
        return item;
    }
    public static void initiatePurchase(string purchasableId, string developerPayload) {
        PurchasableItem item = GetPurchasableItemById(purchasableId);
        // Without an approval the purchase fails at once instead of opening a store; one approval
        // serves one purchase.
        if (approvedReceipt == null) {
            Debug.Log("[billing] purchase of " + purchasableId + " not paid");
            onPurchaseFailed?.Invoke(item);
            return;
        }
        string receipt = approvedReceipt;
        approvedReceipt = null;
        Debug.Log("[billing] purchase of " + purchasableId + " completed");
        onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item, Receipt = receipt });
    }
    internal static void Restart() {
        Initialised = false; approvedReceipt = null;
        onBillerReady = null; onPurchaseCancelled = null; onPurchaseCompleteEvent = null; onPurchaseFailed = null;
    }
    /// <summary>For tests only: the next purchase completes with this receipt.</summary>
    public static void ApproveNextPurchaseForTest(string receipt) { approvedReceipt = receipt; }
}
