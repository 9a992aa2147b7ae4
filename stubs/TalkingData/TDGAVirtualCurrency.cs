// Stand-in for TalkingData's TDGAVirtualCurrency (not available here): real-money charges for virtual currency, requested and succeeded; calls are recorded in TalkingDataGA.Sent.
public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Record("TDGAVirtualCurrency", "OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }
}
