// Stand-in for NGUI's UIButton (not available here): a clickable button whose onClick list runs on the OnClick message while it is enabled.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// isEnabled switches the object's collider as in NGUI (so no tap reaches a disabled button);
/// an object without a collider uses the component's own enabled flag instead.
/// </summary>
public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick list is running, null otherwise.</summary>
    static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null)
            {
                c.enabled = value;
            }
            else
            {
                enabled = value;
            }
        }
    }

    void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
