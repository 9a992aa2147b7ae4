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
        string printed = NGUIText.StripSymbols(mText) ?? string.Empty;
        int size = mFontSize;
        List<string> lines;

        if (mOverflow == Overflow.ResizeFreely)
        {
            lines = NGUIText.WrapLines(printed, size, 0f);
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            lines = NGUIText.WrapLines(printed, size, mWidth);
        }
        else if (mOverflow == Overflow.ClampContent)
        {
            lines = NGUIText.WrapLines(printed, size, mWidth);
            int maxLines = Mathf.Max(1, Mathf.FloorToInt(mHeight / (float)Mathf.Max(1, size)));
            if (lines.Count > maxLines)
            {
                lines.RemoveRange(maxLines, lines.Count - maxLines);
            }
        }
        else
        {
            lines = NGUIText.WrapLines(printed, size, mWidth);
            while (size > 1 && NGUIText.CalculatePrintedSize(lines, size).y > mHeight)
            {
                size--;
                lines = NGUIText.WrapLines(printed, size, mWidth);
            }
        }

        mProcessedText = string.Join("\n", lines);
        mCalculatedSize = printed.Length == 0 ? Vector2.zero : NGUIText.CalculatePrintedSize(lines, size);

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
