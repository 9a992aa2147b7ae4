// Stand-in for NGUI's UIBasicSprite (not available here): the fill amount shared by NGUI's sprite widgets; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of UISprite. fillAmount is how much of a filled sprite shows, kept between 0 and 1.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
    [SerializeField]
    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mFillAmount != v)
            {
                mFillAmount = v;
                MarkAsChanged();
            }
        }
    }
}
