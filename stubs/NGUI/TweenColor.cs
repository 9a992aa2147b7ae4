// Stand-in for NGUI's TweenColor (not available here): fades the colour of the widget on its object from one colour to another.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;

    public Color to = Color.white;

    UIWidget mWidget;

    Color mColor = Color.white;

    /// <summary>The widget's colour; without a widget the tween keeps the colour itself.</summary>
    private Color value
    {
        get
        {
            UIWidget w = widget;
            return w != null ? w.color : mColor;
        }
        set
        {
            mColor = value;
            UIWidget w = widget;
            if (w != null)
            {
                w.color = value;
            }
        }
    }

    UIWidget widget
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = GetComponent<UIWidget>();
            }
            return mWidget;
        }
    }

    internal override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }
}
