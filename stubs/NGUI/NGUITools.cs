// Stand-in for NGUI's NGUITools (not available here): helpers of NGUI's scripts; AddChild instantiates a prefab under a parent.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of prefab made a child of parent, at the parent's origin with no rotation and unit
    /// scale, on the parent's layer, named as the prefab.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null)
        {
            go.name = prefab.name;
            if (parent != null)
            {
                Transform t = go.transform;
                t.SetParent(parent.transform, false);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
        }
        return go;
    }

    /// <summary>
    /// The children that take part in a layout (UIGrid, UITable): the active ones, in order.
    /// </summary>
    internal static List<Transform> LayoutChildren(Transform parent)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        return children;
    }
}
