/*
 * Starts an analytics session once per process and registers an anonymous account keyed by the
 * device id. It then ends or restarts the session as the app loses or regains focus, pauses or
 * resumes, and quits.
 */
using UnityEngine;

public class TalkingDataManager : HLSingleton<TalkingDataManager>
{
    private string appID = "YOUR_TALKINGDATA_APP_ID";
    public string channelID = "test";
    public TDGAAccount account;
    /// <summary>
    /// This is static, so any later instance skips the setup in Start, while the focus and pause
    /// handlers still run on each instance.
    /// </summary>
    private static bool isInit = false;
    void Start()
    {
        if (isInit)
        {
            return;
        }
        
        isInit = true;
        TalkingDataGA.OnStart(appID, channelID);
        account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        account.SetAccountType(AccountType.ANONYMOUS);
    }

    void Update()
    {

    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            TalkingDataGA.OnStart(appID, channelID);
        }
        else
        {
            TalkingDataGA.OnEnd();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            TalkingDataGA.OnStart(appID, channelID);
        }
        else
        {
            TalkingDataGA.OnEnd();
        }
    }
    void OnApplicationQuit()
    {
        TalkingDataGA.OnEnd();
        Debug.Log("OnApplicationQuit");
    }
}
