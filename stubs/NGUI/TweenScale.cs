// Stand-in for NGUI's TweenScale (not available here): scales its transform from one local scale to another.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;

    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    internal override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}
