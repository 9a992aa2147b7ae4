// Stand-in for NGUI's UITable (not available here): lays its children out in rows and columns sized by each child's widgets.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reposition places the children (the active ones when hideInactive) in reading order: columns
/// per row (0 = a single row), each column as wide as its widest child, each row as high as its
/// highest child, padding around every cell; rows go down (or up) from the table's origin. A cell's
/// content sits at its top-left corner. Start repositions once, as in NGUI.
/// </summary>
public class UITable : MonoBehaviour
{
    public enum Direction
    {
        Down,
        Up
    }

    public enum Sorting
    {
        None,
        Alphabetic
    }

    public int columns = 0;

    public Direction direction = Direction.Down;

    public Sorting sorting = Sorting.None;

    public Vector2 padding = Vector2.zero;

    public bool hideInactive = true;

    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> children = NGUITools.LayoutChildren(transform, hideInactive, sorting == Sorting.Alphabetic);
        if (children.Count == 0)
        {
            return;
        }
        int cols = columns > 0 ? columns : children.Count;
        int rows = (children.Count + cols - 1) / cols;

        Bounds[] bounds = new Bounds[children.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < children.Count; i++)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i]);
            Vector3 s = Vector3.Scale(bounds[i].size, children[i].localScale);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], s.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], s.y);
        }

        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols; c++)
            {
                int i = r * cols + c;
                if (i >= children.Count)
                {
                    break;
                }
                Transform child = children[i];
                Vector3 scale = child.localScale;
                Vector3 min = Vector3.Scale(bounds[i].min, scale);
                Vector3 max = Vector3.Scale(bounds[i].max, scale);
                Vector3 pos = child.localPosition;
                pos.x = x + padding.x - min.x;
                if (direction == Direction.Down)
                {
                    pos.y = -(y + padding.y) - max.y;
                }
                else
                {
                    pos.y = y + padding.y - min.y;
                }
                child.localPosition = pos;
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }
    }
}
