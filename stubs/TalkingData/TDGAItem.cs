// Stand-in for TalkingData's TDGAItem (not available here): items bought with virtual currency and items used; calls are recorded in TalkingDataGA.Sent.
public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TalkingDataGA.Record("TDGAItem", "OnPurchase", item, itemNumber, priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber)
    {
        TalkingDataGA.Record("TDGAItem", "OnUse", item, itemNumber);
    }
}
