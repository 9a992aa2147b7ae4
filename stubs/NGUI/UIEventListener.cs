// Stand-in for NGUI's UIEventListener (not available here): per-object click and press delegates, called from the OnClick/OnPress messages that a tap sends to the object.
using UnityEngine;

/// <summary>
/// Add with Get(go) and assign the delegates. A tap sends the object OnPress(true),
/// OnPress(false) and OnClick (GameObject.SendMessage); as in NGUI nothing is called while the
/// object's collider is disabled.
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;

    public BoolDelegate onPress;

    bool isColliderEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
    }

    void OnClick()
    {
        if (isColliderEnabled && onClick != null)
        {
            onClick(gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (isColliderEnabled && onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    /// <summary>The listener of the object, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
