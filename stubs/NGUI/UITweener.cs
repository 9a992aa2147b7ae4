// Stand-in for NGUI's UITweener (not available here): the base of the Tween* components, moving a factor from 0 to 1 (or back) over duration after delay and calling onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween plays while it is enabled: each Update advances its factor by the frame's time (real
/// time when ignoreTimeScale, else scaled time) divided by duration, eases it by method and hands
/// it to the subclass, which applies from/to to its target. Style Once stops at the end: the
/// tween disables itself and runs onFinished (UITweener.current is the tween meanwhile); Loop
/// starts over; PingPong turns around. Playing a tween that is already at its end finishes it
/// again at once; ResetToBeginning rewinds it.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    /// <summary>The tween whose onFinished list is running, null otherwise.</summary>
    public static UITweener current;

    public Method method = Method.Linear;

    public Style style = Style.Once;

    /// <summary>When true (the default) the tween runs on real time and plays on while Time.timeScale is 0.</summary>
    public bool ignoreTimeScale = true;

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

    /// <summary>Factor change per second, negative while playing in reverse.</summary>
    public float amountPerDelta
    {
        get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; }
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
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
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

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -1;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = 1;
            }
            mFactor = Mathf.Clamp01(mFactor);
        }

        if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onFinished);
            }
            finally
            {
                current = before;
            }
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>Applies the eased value at factor to the target.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Cos(val * Mathf.PI * 0.5f);
        }
        else if (method == Method.EaseOut)
        {
            val = Mathf.Sin(val * Mathf.PI * 0.5f);
        }
        else if (method == Method.EaseInOut)
        {
            val = 0.5f - 0.5f * Mathf.Cos(val * Mathf.PI);
        }
        else if (method == Method.BounceIn)
        {
            val = 1f - Bounce(1f - val);
        }
        else if (method == Method.BounceOut)
        {
            val = Bounce(val);
        }
        OnUpdate(val, isFinished);
    }

    /// <summary>A ball dropped from 1 bouncing three times before it rests at 1.</summary>
    static float Bounce(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f)
        {
            return k * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return k * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return k * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }

    /// <summary>Sets the target to the value at the eased factor (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Plays forward (towards to) or in reverse (towards from) from where the tween is.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = (ignoreTimeScale ? Time.unscaledTime : Time.time) + delay;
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
