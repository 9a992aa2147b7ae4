// Stand-in for NGUI's UIWidget (not available here): colour, alpha and size of a 2D element centred on its transform; no geometry is drawn.
using UnityEngine;

/// <summary>
/// A rectangle of width x height around its centre in the local space of its transform. Nothing is
/// rendered; the values are kept so that scripts, layouts and a text printout can read them.
/// </summary>
public class UIWidget : MonoBehaviour
{
    /// <summary>NGUI keeps widgets at least 2 pixels wide and high.</summary>
    private const int minSize = 2;

    [SerializeField]
    private Color mColor = Color.white;

    [SerializeField]
    internal int mWidth = 100;

    [SerializeField]
    internal int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                mColor = value;
                MarkAsChanged();
            }
        }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            if (mColor.a != value)
            {
                mColor.a = value;
                MarkAsChanged();
            }
        }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            int w = Mathf.Max(value, minSize);
            if (mWidth != w)
            {
                mWidth = w;
                MarkAsChanged();
            }
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            int h = Mathf.Max(value, minSize);
            if (mHeight != h)
            {
                mHeight = h;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// The four corners in the widget's local space: bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    internal Vector3[] localCorners
    {
        get
        {
            float x0 = -0.5f * mWidth;
            float y0 = -0.5f * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[]
            {
                new Vector3(x0, y0, 0f),
                new Vector3(x0, y1, 0f),
                new Vector3(x1, y1, 0f),
                new Vector3(x1, y0, 0f)
            };
        }
    }

    /// <summary>
    /// Tells the widget that its content changed. There is no geometry to rebuild here; widgets
    /// whose size follows their content (UILabel) recompute it.
    /// </summary>
    public virtual void MarkAsChanged()
    {
    }

    /// <summary>
    /// Snaps the widget to whole pixels: integer local position and a scale of +-1.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = transform;
        Vector3 pos = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
        Vector3 scale = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), 1f);
    }
}
