// Stand-in for NGUI's TweenRotation (not available here): turns its transform between two sets of Euler angles.
using UnityEngine;

/// <summary>
/// The angles are interpolated one by one (so 0 to 360 is a full turn), or, with quaternionLerp,
/// along the shortest arc.
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;

    public Vector3 to;

    public bool quaternionLerp = false;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (quaternionLerp)
        {
            value = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
        }
        else
        {
            value = Quaternion.Euler(new Vector3(
                Mathf.Lerp(from.x, to.x, factor),
                Mathf.Lerp(from.y, to.y, factor),
                Mathf.Lerp(from.z, to.z, factor)));
        }
    }
}
