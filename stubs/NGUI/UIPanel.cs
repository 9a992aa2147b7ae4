// Stand-in for NGUI's UIPanel (not available here): the container that NGUI draws its widgets through; here it holds an alpha.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField]
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
