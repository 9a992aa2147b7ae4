// Stand-in for the game's Fyber rewarded-video wrapper FyberManager (not available here): "plays" a video for a few seconds, reports it finished, then refuses videos during a cooldown.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ShowVideo starts a video unless one is playing or the cooldown runs: after videoSeconds of real
/// time (so it also ends while the game is paused) OnAdFinishedDelegate(true) is raised and the
/// cooldown of cooldownSeconds starts. A refused ShowVideo raises OnAdFinishedDelegate(false) on
/// the next frame. The delegate is raised after ShowVideo returns, so a caller may subscribe
/// right after calling it. GetCDTimeSpanString gives the cooldown left as "mm:ss", or null.
/// </summary>
public class FyberManager : HLSingleton<FyberManager>
{
    /// <summary>How long a video plays, in seconds.</summary>
    const float videoSeconds = 3f;

    /// <summary>How long after a video no other can be shown, in seconds.</summary>
    const float cooldownSeconds = 300f;

    public Action<bool> OnAdFinishedDelegate;

    bool playing;

    float cooldownEnd = -1f;

    /// <summary>Seconds of cooldown left, 0 when none runs.</summary>
    float CooldownLeft
    {
        get { return Mathf.Max(0f, cooldownEnd - Time.realtimeSinceStartup); }
    }

    /// <summary>Plays a rewarded video; isRevive tells the revive video from the free-coins one.</summary>
    public void ShowVideo(bool isRevive)
    {
        string kind = isRevive ? "revive" : "free coins";
        if (playing || CooldownLeft > 0f)
        {
            Debug.Log("Fyber: " + kind + " video refused: " + (playing ? "a video is playing" : "cooling down, " + GetCDTimeSpanString() + " left"));
            StartCoroutine(Finish(0f, false));
            return;
        }
        playing = true;
        Debug.Log("Fyber: playing " + kind + " video (" + videoSeconds + " s)");
        StartCoroutine(Finish(videoSeconds, true));
    }

    IEnumerator Finish(float seconds, bool watched)
    {
        if (seconds > 0f)
        {
            yield return new WaitForSecondsRealtime(seconds);
        }
        else
        {
            yield return null;
        }
        if (watched)
        {
            playing = false;
            cooldownEnd = Time.realtimeSinceStartup + cooldownSeconds;
            Debug.Log("Fyber: video finished");
        }
        if (OnAdFinishedDelegate != null)
        {
            OnAdFinishedDelegate(watched);
        }
    }

    /// <summary>The cooldown left as "mm:ss" (rounded up to the second), null when none runs.</summary>
    public string GetCDTimeSpanString()
    {
        float left = CooldownLeft;
        if (left <= 0f)
        {
            return null;
        }
        int seconds = Mathf.CeilToInt(left);
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
