// Stand-in for NGUI's UIPopupList (not available here): a drop-down list of items whose chosen value runs onChange; nothing is drawn, Select(item) is how the host picks an item.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Setting value runs onChange when it changes (not while another list's onChange is running).
/// </summary>
public class UIPopupList : MonoBehaviour
{
    /// <summary>The list whose onChange is running, null otherwise.</summary>
    static UIPopupList current;

    public List<string> items = new List<string>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    string mSelectedItem;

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
    /// item, which must be one of items, as value, which runs onChange when the value changes.
    /// </summary>
    public void Select(string item)
    {
        if (!items.Contains(item))
        {
            throw new ArgumentException("UIPopupList " + name + " has no item \"" + item + "\"");
        }
        value = item;
    }
}
