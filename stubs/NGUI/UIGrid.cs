// Stand-in for NGUI's UIGrid (not available here): lays its children out on a grid of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reposition puts the children (the active ones when hideInactive) on cells of cellWidth x
/// cellHeight: along x first (Horizontal) or down first (Vertical), starting a new line after
/// maxPerLine cells (0 = never). Start repositions once, as in NGUI.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public enum Sorting
    {
        None,
        Alphabetic
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    public Sorting sorting = Sorting.None;

    public int maxPerLine = 0;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

    public bool hideInactive = true;

    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> children = NGUITools.LayoutChildren(transform, hideInactive, sorting == Sorting.Alphabetic);
        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            Vector3 pos = children[i].localPosition;
            if (arrangement == Arrangement.Horizontal)
            {
                pos.x = cellWidth * along;
                pos.y = -cellHeight * across;
            }
            else
            {
                pos.x = cellWidth * across;
                pos.y = -cellHeight * along;
            }
            children[i].localPosition = pos;
        }
    }
}
