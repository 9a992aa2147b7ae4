// Stand-in for the Bezier Curve Editor asset's BezierPoint (not available here): an anchor of a BezierCurve, on a child object, with two handles.
using UnityEngine;

/// <summary>
/// The anchor is the object's position. handle1 (towards the previous anchor) and handle2
/// (towards the next) are offsets in the object's local space; a zero handle means none.
/// </summary>
public class BezierPoint : MonoBehaviour
{
    public BezierCurve curve;

    public Vector3 handle1;

    public Vector3 handle2;

    public Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Vector3 localPosition
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    public Vector3 globalHandle1
    {
        get { return transform.TransformPoint(handle1); }
        set { handle1 = transform.InverseTransformPoint(value); }
    }

    public Vector3 globalHandle2
    {
        get { return transform.TransformPoint(handle2); }
        set { handle2 = transform.InverseTransformPoint(value); }
    }
}
