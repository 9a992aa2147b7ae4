// Stand-in for NGUI's TweenRotation (not available here): turns its transform from no rotation to a set of Euler angles.
using UnityEngine;

/// <summary>
/// The angles are interpolated one by one, from 0 (so 0 to 360 is a full turn).
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 to;

    internal override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(to * factor);
    }
}
