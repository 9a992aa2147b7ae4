// Stand-in for NGUI's UIToggle (not available here): a checkbox or, with a group, a radio button; a tap (OnClick) flips it and a change runs onChange.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// value is the state. Turning a toggle of a group (group != 0) on turns the others of that group
/// off; the last one on stays on unless optionCanBeNone. Each change runs onChange with
/// UIToggle.current set to the toggle, and shows or hides activeSprite. Before Start a value set by
/// a script only replaces startsActive, which Start then applies.
/// </summary>
public class UIToggle : MonoBehaviour
{
    /// <summary>The enabled toggles, for the groups.</summary>
    public static List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange list is running, null otherwise.</summary>
    public static UIToggle current;

    public int group = 0;

    /// <summary>Shown (alpha 1) while the toggle is on, hidden (alpha 0) while off.</summary>
    public UIWidget activeSprite;

    public bool startsActive = false;

    public bool optionCanBeNone = false;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;

    bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value || optionCanBeNone || !mIsActive)
            {
                Set(value, true);
            }
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        if (mStarted)
        {
            return;
        }
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive, false);
    }

    void OnClick()
    {
        if (enabled && isColliderEnabled)
        {
            value = !value;
        }
    }

    bool isColliderEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
    }

    void Set(bool state, bool notify)
    {
        if (mIsActive == state)
        {
            return;
        }
        mIsActive = state;

        if (state && group != 0)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != null && other != this && other.group == group && other.mStarted && other.mIsActive)
                {
                    other.Set(false, true);
                }
            }
        }

        if (activeSprite != null)
        {
            activeSprite.alpha = state ? 1f : 0f;
        }

        if (notify && current == null)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }
}
