// Stand-in for TalkingData's TDGAMission (not available here): start, completion and failure of a level or task; calls are recorded in TalkingDataGA.Sent.
public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataGA.Record("TDGAMission", "OnBegin", missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataGA.Record("TDGAMission", "OnCompleted", missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        TalkingDataGA.Record("TDGAMission", "OnFailed", missionId, cause);
    }
}
