// Stand-in for NGUI's TweenPosition (not available here): moves its transform from one local position to another.
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;

    public Vector3 to;

    internal override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}
