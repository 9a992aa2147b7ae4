// Stand-in for NGUI's UILabel (not available here): holds the text, font size and colour of a label and estimates its printed size from the text length; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text widget. printedSize is estimated by NGUIText (no font data here). The overflow method
/// decides what happens when the text does not fit the widget, as in NGUI: ResizeFreely grows the
/// widget to the text, ResizeHeight wraps at the width and grows the height, ClampContent wraps
/// and drops the lines that do not fit, ShrinkContent wraps and lowers the font size until the
/// text fits.
/// </summary>
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight
    }

    [SerializeField]
    string mText = string.Empty;

    [SerializeField]
    int mFontSize = 16;

    [SerializeField]
    Overflow mOverflow = Overflow.ShrinkContent;

    [SerializeField]
    int mSpacingX = 0;

    [SerializeField]
    int mSpacingY = 0;

    [SerializeField]
    bool mEncoding = true;

    string mProcessedText = string.Empty;

    Vector2 mCalculatedSize = Vector2.zero;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null)
            {
                value = string.Empty;
            }
            if (mText != value)
            {
                mText = value;
                MarkAsChanged();
            }
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            value = Mathf.Clamp(value, 0, 256);
            if (mFontSize != value)
            {
                mFontSize = value;
                MarkAsChanged();
            }
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            if (mOverflow != value)
            {
                mOverflow = value;
                MarkAsChanged();
            }
        }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set
        {
            mSpacingX = value;
            MarkAsChanged();
        }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set
        {
            mSpacingY = value;
            MarkAsChanged();
        }
    }

    /// <summary>Whether [bbcode] markup in the text is interpreted (and so not printed).</summary>
    public bool supportEncoding
    {
        get { return mEncoding; }
        set
        {
            mEncoding = value;
            MarkAsChanged();
        }
    }

    /// <summary>The text as printed: markup removed, wrapped into lines, clamped.</summary>
    public string processedText
    {
        get
        {
            ProcessText();
            return mProcessedText;
        }
    }

    /// <summary>Size of the printed text in pixels.</summary>
    public Vector2 printedSize
    {
        get
        {
            ProcessText();
            return mCalculatedSize;
        }
    }

    public override void MarkAsChanged()
    {
        base.MarkAsChanged();
        ProcessText();
    }

    /// <summary>
    /// Lays the text out for the current overflow method and, for ResizeFreely and ResizeHeight,
    /// resizes the widget to it.
    /// </summary>
    void ProcessText()
    {
        string printed = mEncoding ? NGUIText.StripSymbols(mText) : mText;
        printed = printed ?? string.Empty;
        int size = mFontSize;
        List<string> lines;

        if (mOverflow == Overflow.ResizeFreely)
        {
            lines = NGUIText.WrapLines(printed, size, mSpacingX, 0f);
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            lines = NGUIText.WrapLines(printed, size, mSpacingX, mWidth);
        }
        else if (mOverflow == Overflow.ClampContent)
        {
            lines = NGUIText.WrapLines(printed, size, mSpacingX, mWidth);
            int maxLines = Mathf.Max(1, Mathf.FloorToInt((mHeight + mSpacingY) / (float)Mathf.Max(1, size + mSpacingY)));
            if (lines.Count > maxLines)
            {
                lines.RemoveRange(maxLines, lines.Count - maxLines);
            }
        }
        else
        {
            lines = NGUIText.WrapLines(printed, size, mSpacingX, mWidth);
            while (size > 1 && NGUIText.CalculatePrintedSize(lines, size, mSpacingX, mSpacingY).y > mHeight)
            {
                size--;
                lines = NGUIText.WrapLines(printed, size, mSpacingX, mWidth);
            }
        }

        mProcessedText = string.Join("\n", lines);
        mCalculatedSize = printed.Length == 0 ? Vector2.zero : NGUIText.CalculatePrintedSize(lines, size, mSpacingX, mSpacingY);

        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Mathf.Max(minSize, Mathf.CeilToInt(mCalculatedSize.x));
            mHeight = Mathf.Max(minSize, Mathf.CeilToInt(mCalculatedSize.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = Mathf.Max(minSize, Mathf.CeilToInt(mCalculatedSize.y));
        }
    }
}
