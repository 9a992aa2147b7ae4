// Stand-in for the game's billing wrapper MyIAPManager over the iOS store (not available here): there is no store, so every purchase fails unpaid.
using System;
using UnityEngine;

/// <summary>
/// Sells the four gold packs golds_60, golds_180, golds_300 and golds_600 (the number is the gold
/// in the pack). The shop sets isInBuying before PurchaseCurrency; the store's answer clears it.
/// Here the answer is always "failed": no gold is added and buyGoldFinish is never raised.
/// </summary>
public class MyIAPManager : Singleton<MyIAPManager>
{
    public string golds_60 = "golds_60";

    public string golds_180 = "golds_180";

    public string golds_300 = "golds_300";

    public string golds_600 = "golds_600";

    public int addGolds1;

    public int addGolds2;

    public int addGolds3;

    public int addGolds4;

    /// <summary>True while a purchase is under way; one purchase at a time.</summary>
    public bool isInBuying;

    /// <summary>Raised after a paid purchase has added its gold (never here).</summary>
    public Action buyGoldFinish;

    string curOrderId;

    int orderCount;

    public MyIAPManager()
    {
        addGolds1 = GoldOf(golds_60);
        addGolds2 = GoldOf(golds_180);
        addGolds3 = GoldOf(golds_300);
        addGolds4 = GoldOf(golds_600);
    }

    /// <summary>The gold in a pack, from the number at the end of its product id; 0 for an unknown id.</summary>
    int GoldOf(string productId)
    {
        if (productId == golds_60 || productId == golds_180 || productId == golds_300 || productId == golds_600)
        {
            int gold;
            if (int.TryParse(productId.Substring(productId.LastIndexOf('_') + 1), out gold))
            {
                return gold;
            }
        }
        return 0;
    }

    /// <summary>The order id of the purchase last started, null before any.</summary>
    public string GetCurOrderID()
    {
        return curOrderId;
    }

    /// <summary>
    /// Starts a purchase of productId under a new order id. No store can take payment here, so the
    /// purchase fails at once: it is logged, isInBuying is cleared and no gold is added.
    /// </summary>
    public void PurchaseCurrency(string productId)
    {
        orderCount++;
        curOrderId = productId + "-" + orderCount.ToString("000000");
        Debug.Log("IAP: purchase " + productId + " (order " + curOrderId + ") started");
        if (GoldOf(productId) == 0)
        {
            Debug.LogError("IAP: unknown product " + productId);
        }
        Debug.Log("IAP: purchase " + productId + " failed: no store is available, nothing was charged");
        isInBuying = false;
    }
}
