// Stand-in for NGUI's UITweener (not available here): the base of the Tween* components, moving a factor from 0 to 1 (or back) over duration after delay and calling onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween plays while it is enabled: each Update advances its factor by the frame's real time
/// (it plays on while Time.timeScale is 0) divided by duration and hands it to the subclass,
/// which applies from/to to its target. At the end the tween disables itself and runs
/// onFinished. Playing a tween that is already at its end finishes it again at once;
/// ResetToBeginning rewinds it.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>Seconds between the start of play and the start of movement.</summary>
    public float delay = 0f;

    /// <summary>Seconds from 0 to 1; 0 jumps to the end.</summary>
    public float duration = 1f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [SerializeField]
    float mFactor = 0f;

    [SerializeField]
    int mDirection = 1;

    bool mStarted = false;

    float mStartTime = 0f;

    bool mPaused = false;

    /// <summary>How far the tween is, 0 (from) to 1 (to).</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public bool isPaused
    {
        get { return mPaused; }
    }

    void OnDisable()
    {
        // The delay counts again from the next enable.
        mStarted = false;
    }

    void Update()
    {
        float time = Time.unscaledTime;
        float delta = Time.unscaledDeltaTime;
        if (!mStarted)
        {
            // Enabled since the last frame: the play counts from the start of this frame.
            mStarted = true;
            mStartTime = time - delta + delay;
        }
        if (mPaused || time < mStartTime)
        {
            return;
        }

        // Only the part of the frame after the delay counts.
        float step = Mathf.Min(delta, time - mStartTime);
        if (duration > 0f)
        {
            mFactor += step / duration * mDirection;
        }
        else
        {
            mFactor = mDirection > 0 ? 1.000001f : -0.000001f;
        }

        if (mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Applies the value at factor to the target.</summary>
    void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    /// <summary>Sets the target to the value at factor (0 = from, 1 = to).</summary>
    internal abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Plays forward (towards to) or in reverse (towards from) from where the tween is.</summary>
    void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.unscaledTime + delay;
        }
        enabled = true;
        Sample(mFactor, false);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Rewinds to the start of the current direction (from when forward, to when reversed) and applies it.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Holds the tween where it is until Resume.</summary>
    public void Pause()
    {
        mPaused = true;
    }

    public void Resume()
    {
        mPaused = false;
    }
}
