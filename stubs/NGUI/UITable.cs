// Stand-in for NGUI's UITable (not available here): lays its children out in a row, each cell sized by the child's widgets.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reposition places the active children in one row from the table's origin, each cell as wide
/// as its child and the row going down from the origin; a cell's content sits at its top-left
/// corner. Start repositions once, as in NGUI.
/// </summary>
public class UITable : MonoBehaviour
{
    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        float x = 0f;
        foreach (Transform child in NGUITools.LayoutChildren(transform))
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(child, child);
            Vector3 scale = child.localScale;
            Vector3 min = Vector3.Scale(bounds.min, scale);
            Vector3 max = Vector3.Scale(bounds.max, scale);
            Vector3 pos = child.localPosition;
            pos.x = x - min.x;
            pos.y = -max.y;
            child.localPosition = pos;
            x += Mathf.Max(0f, Vector3.Scale(bounds.size, scale).x);
        }
    }
}
