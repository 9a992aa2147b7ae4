// Stand-in for NGUI's UIToggle (not available here): a checkbox; a tap (OnClick) flips it.
using UnityEngine;

/// <summary>
/// value is the state. Before Start a value set by a script only replaces startsActive, which
/// Start then applies.
/// </summary>
public class UIToggle : MonoBehaviour
{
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
            else
            {
                mIsActive = value;
            }
        }
    }

    void Start()
    {
        if (mStarted)
        {
            return;
        }
        mStarted = true;
        mIsActive = startsActive;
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
}
