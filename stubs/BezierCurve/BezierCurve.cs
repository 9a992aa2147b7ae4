// Stand-in for the Bezier Curve Editor asset's BezierCurve (not available here): a chain of segments through its anchor points; GetPointAt walks it by the share of its length.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each segment runs straight from one anchor to the next (no anchor has handles here).
/// GetPointAt(t) finds the point t of the way along the whole curve (0 = first anchor, 1 = last).
/// </summary>
public class BezierCurve : MonoBehaviour
{
    [SerializeField]
    List<BezierPoint> points = new List<BezierPoint>();

    /// <summary>Adds a child object "Point" at the world position as the last anchor and returns its point.</summary>
    public BezierPoint AddPointAt(Vector3 position)
    {
        GameObject go = new GameObject("Point" + points.Count);
        go.transform.SetParent(transform, false);
        BezierPoint point = go.AddComponent<BezierPoint>();
        point.position = position;
        points.Add(point);
        return point;
    }

    public Vector3 GetPointAt(float t)
    {
        if (points.Count == 0)
        {
            Debug.LogError("BezierCurve " + name + " has no points");
            return transform.position;
        }
        if (t <= 0f || points.Count == 1)
        {
            return points[0].position;
        }
        int segments = points.Count - 1;
        if (t >= 1f)
        {
            return points[segments].position;
        }

        float[] lengths = new float[segments];
        float total = 0f;
        for (int i = 0; i < segments; i++)
        {
            lengths[i] = Vector3.Distance(points[i].position, points[i + 1].position);
            total += lengths[i];
        }
        if (total <= 0f)
        {
            return points[0].position;
        }

        float wanted = t * total;
        for (int i = 0; i < segments; i++)
        {
            if (wanted <= lengths[i] || i == segments - 1)
            {
                float local = lengths[i] > 0f ? Mathf.Clamp01(wanted / lengths[i]) : 0f;
                return Vector3.Lerp(points[i].position, points[i + 1].position, local);
            }
            wanted -= lengths[i];
        }
        return points[segments].position;
    }
}
