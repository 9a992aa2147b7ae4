// Stand-in for TalkingData's Game Analytics SDK class TalkingDataGA (not available here): session start/end and the device id; every call is recorded in Sent and logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The analytics service as seen from the game: nothing leaves the machine; each call is appended
/// to Sent as "Type.Method(arg1, arg2, ...)" and logged as "TalkingData: ...".
/// </summary>
public static class TalkingDataGA
{
    /// <summary>Every call made to the TalkingData classes, oldest first (tests may Clear it).</summary>
    public static List<string> Sent = new List<string>();

    static string deviceId;

    public static void OnStart(string appId, string channelId)
    {
        Record("TalkingDataGA", "OnStart", appId, channelId);
    }

    public static void OnEnd()
    {
        Record("TalkingDataGA", "OnEnd");
    }

    /// <summary>This device's id, made once per run as the SDK makes one per install.</summary>
    public static string GetDeviceId()
    {
        if (deviceId == null)
        {
            deviceId = Guid.NewGuid().ToString("N");
        }
        return deviceId;
    }

    /// <summary>Appends "type.method(args)" to Sent and logs it.</summary>
    internal static void Record(string type, string method, params object[] args)
    {
        string[] parts = new string[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            parts[i] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
        }
        string call = type + "." + method + "(" + string.Join(", ", parts) + ")";
        Sent.Add(call);
        Debug.Log("TalkingData: " + call);
    }
}
