// Stand-in for NGUI's SpringPanel (not available here): springs its object's local position towards target, then disables itself.
using UnityEngine;

/// <summary>
/// While enabled, each frame (real time) moves transform.localPosition towards target, closing the
/// distance by 1 - e^(-strength * dt); within 0.01 it snaps to target, disables itself and calls
/// onFinished.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    /// <summary>The spring whose onFinished is running, null otherwise.</summary>
    public static SpringPanel current;

    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    public OnFinished onFinished;

    void Update()
    {
        float delta = Time.unscaledDeltaTime;
        Vector3 pos = transform.localPosition;
        Vector3 next = Vector3.Lerp(pos, target, 1f - Mathf.Exp(-strength * delta));
        if ((target - next).sqrMagnitude < 0.0001f)
        {
            transform.localPosition = target;
            enabled = false;
            if (onFinished != null)
            {
                current = this;
                try
                {
                    onFinished();
                }
                finally
                {
                    current = null;
                }
            }
        }
        else
        {
            transform.localPosition = next;
        }
    }

    /// <summary>Starts springing go towards pos, adding the component if needed.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
