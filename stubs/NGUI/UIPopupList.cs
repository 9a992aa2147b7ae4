// Stand-in for NGUI's UIPopupList (not available here): a drop-down list of items whose chosen value runs onChange; Select(item) is how the host picks an item.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setting value runs onChange (UIPopupList.current is this list meanwhile) when it changes. A tap
/// (OnClick) opens or closes the list as in NGUI; nothing is drawn, so the host chooses an item
/// with Select.
/// </summary>
public class UIPopupList : MonoBehaviour
{
    /// <summary>The list whose onChange is running, null otherwise.</summary>
    public static UIPopupList current;

    static UIPopupList mOpen;

    public List<string> items = new List<string>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    string mSelectedItem;

    /// <summary>True while a popup list is open.</summary>
    public static bool isOpen
    {
        get { return mOpen != null; }
    }

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem != value)
            {
                mSelectedItem = value;
                if (current == null)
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
    }

    /// <summary>
    /// Stand-in API for the host (in NGUI the player taps an entry of the open list): chooses
    /// item, which must be one of items, closes the list and sets value, which runs onChange when
    /// the value changes.
    /// </summary>
    public void Select(string item)
    {
        if (!items.Contains(item))
        {
            throw new ArgumentException("UIPopupList " + name + " has no item \"" + item + "\"");
        }
        Close();
        value = item;
    }

    /// <summary>Opens the list (closing any other open one).</summary>
    public void Show()
    {
        if (enabled && gameObject.activeInHierarchy && items.Count > 0)
        {
            mOpen = this;
        }
    }

    public void Close()
    {
        if (mOpen == this)
        {
            mOpen = null;
        }
    }

    void OnClick()
    {
        if (!enabled || !isColliderEnabled)
        {
            return;
        }
        if (mOpen == this)
        {
            Close();
        }
        else
        {
            Show();
        }
    }

    void OnDisable()
    {
        Close();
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
