// Stand-in for the Bezier Curve Editor asset's BezierCurve (not available here): a chain of Bezier segments through its anchor points; GetPointAt walks it by the share of its length.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each segment runs from one anchor to the next: cubic when both facing handles are set,
/// quadratic when one is, straight when none is; with close the last anchor joins the first.
/// GetPointAt(t) finds the point t of the way along the whole curve (0 = first anchor, 1 = end),
/// measuring each segment's length with resolution straight pieces.
/// </summary>
public class BezierCurve : MonoBehaviour
{
    public int resolution = 30;

    public bool close = false;

    [SerializeField]
    List<BezierPoint> points = new List<BezierPoint>();

    public int pointCount
    {
        get { return points.Count; }
    }

    public BezierPoint this[int index]
    {
        get { return points[index]; }
    }

    /// <summary>Appends an existing point as the curve's last anchor.</summary>
    public void AddPoint(BezierPoint point)
    {
        point.curve = this;
        points.Add(point);
    }

    /// <summary>Adds a child object "Point" at the world position as the last anchor and returns its point.</summary>
    public BezierPoint AddPointAt(Vector3 position)
    {
        GameObject go = new GameObject("Point" + points.Count);
        go.transform.SetParent(transform, false);
        BezierPoint point = go.AddComponent<BezierPoint>();
        point.position = position;
        AddPoint(point);
        return point;
    }

    int SegmentCount
    {
        get
        {
            if (points.Count < 2)
            {
                return 0;
            }
            return close ? points.Count : points.Count - 1;
        }
    }

    BezierPoint SegmentEnd(int segment)
    {
        return points[(segment + 1) % points.Count];
    }

    float SegmentLength(int segment)
    {
        int steps = Mathf.Max(1, resolution);
        BezierPoint a = points[segment];
        BezierPoint b = SegmentEnd(segment);
        float total = 0f;
        Vector3 last = a.position;
        for (int i = 1; i <= steps; i++)
        {
            Vector3 p = GetPoint(a, b, i / (float)steps);
            total += Vector3.Distance(last, p);
            last = p;
        }
        return total;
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
        int segments = SegmentCount;
        if (t >= 1f)
        {
            return SegmentEnd(segments - 1).position;
        }

        float[] lengths = new float[segments];
        float total = 0f;
        for (int i = 0; i < segments; i++)
        {
            lengths[i] = SegmentLength(i);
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
                return GetPoint(points[i], SegmentEnd(i), local);
            }
            wanted -= lengths[i];
        }
        return SegmentEnd(segments - 1).position;
    }

    /// <summary>The point at t (0..1) of the segment from anchor a to anchor b.</summary>
    static Vector3 GetPoint(BezierPoint a, BezierPoint b, float t)
    {
        bool hasOut = a.handle2 != Vector3.zero;
        bool hasIn = b.handle1 != Vector3.zero;
        if (hasOut && hasIn)
        {
            return GetCubicPoint(a.position, a.globalHandle2, b.globalHandle1, b.position, t);
        }
        if (hasOut)
        {
            return GetQuadraticPoint(a.position, a.globalHandle2, b.position, t);
        }
        if (hasIn)
        {
            return GetQuadraticPoint(a.position, b.globalHandle1, b.position, t);
        }
        return Vector3.Lerp(a.position, b.position, t);
    }

    static Vector3 GetCubicPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float u = 1f - t;
        return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
    }

    static Vector3 GetQuadraticPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float u = 1f - t;
        return p0 * (u * u) + p1 * (2f * u * t) + p2 * (t * t);
    }
}
