// Stand-in for NGUI's UIToggle (not available here): a checkbox or, with a group, a radio button; a tap (OnClick) flips it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// value is the state. Turning a toggle of a group (group != 0) on turns the others of that group
/// off; the last one on stays on. Before Start a value set by a script only replaces startsActive,
/// which Start then applies.
/// </summary>
public class UIToggle : MonoBehaviour
{
    /// <summary>The enabled toggles, for the groups.</summary>
    static List<UIToggle> list = new List<UIToggle>();

    public int group = 0;

    bool startsActive = false;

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
            else if (group == 0 || value || !mIsActive)
            {
                Set(value);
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
        Set(startsActive);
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

    void Set(bool state)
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
                    other.Set(false);
                }
            }
        }
    }
}
