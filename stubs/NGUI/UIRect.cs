// Stand-in for NGUI's UIRect (not available here): the abstract base of widgets and panels, whose one shared state here is an alpha.
using UnityEngine;

/// <summary>
/// Base of UIWidget and UIPanel. NGUI's anchoring is not reproduced; only the alpha that every
/// rectangle carries is.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
