// Stand-in for NGUI's UIGrid (not available here): lays its children out on a grid of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On Start, as in NGUI, the active children are put on one row of cells 200 wide, along x.
/// </summary>
public class UIGrid : MonoBehaviour
{
    const float cellWidth = 200f;

    void Start()
    {
        List<Transform> children = NGUITools.LayoutChildren(transform);
        for (int i = 0; i < children.Count; i++)
        {
            Vector3 pos = children[i].localPosition;
            pos.x = cellWidth * i;
            pos.y = 0f;
            children[i].localPosition = pos;
        }
    }
}
