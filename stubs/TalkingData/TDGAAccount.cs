// Stand-in for TalkingData's TDGAAccount (not available here): the player account that events are counted under; calls are recorded in TalkingDataGA.Sent.
/// <summary>An account of the analytics service, made by SetAccount.</summary>
public class TDGAAccount
{
    TDGAAccount()
    {
    }

    /// <summary>Signs the session in to the account of that id and returns it.</summary>
    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("TDGAAccount", "SetAccount", accountId);
        return new TDGAAccount();
    }

    public void SetAccountType(AccountType type)
    {
        TalkingDataGA.Record("TDGAAccount", "SetAccountType", type);
    }
}
