// Stand-in for NGUI's NGUIMath (not available here): the bounds of the widgets under an object, relative to another transform, as NGUI's layouts measure them.
using UnityEngine;

internal static class NGUIMath
{
    /// <summary>
    /// The box around the corners of every active, enabled widget in content's hierarchy, in
    /// relativeTo's local space; an empty box at content's position when it holds no widget.
    /// </summary>
    internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        bool found = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in w.localCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
                if (!found)
                {
                    min = p;
                    max = p;
                    found = true;
                }
                else
                {
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
            }
        }
        if (!found)
        {
            return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
        }
        Bounds b = new Bounds((min + max) * 0.5f, Vector3.zero);
        b.SetMinMax(min, max);
        return b;
    }
}
