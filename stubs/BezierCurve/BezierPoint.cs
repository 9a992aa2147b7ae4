// Stand-in for the Bezier Curve Editor asset's BezierPoint (not available here): an anchor of a BezierCurve, on a child object.
using UnityEngine;

/// <summary>The anchor is the object's position.</summary>
public class BezierPoint : MonoBehaviour
{
    internal Vector3 position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }
}
