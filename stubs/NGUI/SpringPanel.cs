// Stand-in for NGUI's SpringPanel (not available here): springs its object's local position towards target, then disables itself.
using UnityEngine;

/// <summary>
/// While enabled, each frame (real time) moves transform.localPosition towards target, closing the
/// distance by 1 - e^(-strength * dt); within 0.01 it snaps to target and disables itself.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    const float strength = 10f;

    void Update()
    {
        float delta = Time.unscaledDeltaTime;
        Vector3 pos = transform.localPosition;
        Vector3 next = Vector3.Lerp(pos, target, 1f - Mathf.Exp(-strength * delta));
        if ((target - next).sqrMagnitude < 0.0001f)
        {
            transform.localPosition = target;
            enabled = false;
        }
        else
        {
            transform.localPosition = next;
        }
    }
}
