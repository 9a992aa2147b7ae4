// Stand-in for NGUI's UILabel (not available here): holds the text and colour of a label and estimates its printed size from the text length; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text widget. printedSize is estimated by NGUIText (no font data here). Text that does not
/// fit the widget is handled as NGUI's ShrinkContent does: wrapped at the width, the font size
/// lowered until the text fits.
/// </summary>
public class UILabel : UIWidget
{
    [SerializeField]
    string mText = string.Empty;

    [SerializeField]
    int mFontSize = 16;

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

    /// <summary>Lays the text out: wrapped at the width, the font size lowered until it fits the height.</summary>
    void ProcessText()
    {
        string printed = NGUIText.StripSymbols(mText) ?? string.Empty;
        int size = mFontSize;
        List<string> lines = NGUIText.WrapLines(printed, size, mWidth);
        while (size > 1 && NGUIText.CalculatePrintedSize(lines, size).y > mHeight)
        {
            size--;
            lines = NGUIText.WrapLines(printed, size, mWidth);
        }

        mCalculatedSize = printed.Length == 0 ? Vector2.zero : NGUIText.CalculatePrintedSize(lines, size);
    }
}
