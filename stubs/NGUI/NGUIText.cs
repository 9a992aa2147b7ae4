// Stand-in for NGUI's NGUIText (not available here): strips NGUI's [bbcode] markup and estimates the printed size of a text, with no font data.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Text helpers of the label. Without fonts the size is estimated: a full-width (CJK) character
/// is fontSize wide, any other character half of that, a line is fontSize high.
/// </summary>
internal static class NGUIText
{
    /// <summary>
    /// Removes NGUI's markup: [RRGGBB], [RRGGBBAA], [-], [b], [i], [u], [s], [c], [sub], [sup],
    /// [url=...] and their closing tags.
    /// </summary>
    internal static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        StringBuilder sb = new StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            int length;
            if (text[i] == '[' && IsSymbol(text, i, out length))
            {
                i += length;
                continue;
            }
            sb.Append(text[i]);
            i++;
        }
        return sb.ToString();
    }

    static readonly string[] tags = { "-", "b", "i", "u", "s", "c", "sub", "sup", "/b", "/i", "/u", "/s", "/c", "/sub", "/sup", "/url" };

    /// <summary>
    /// Whether a markup tag starts at index (text[index] is '['), and its length with the brackets.
    /// </summary>
    static bool IsSymbol(string text, int index, out int length)
    {
        length = 0;
        int close = text.IndexOf(']', index + 1);
        if (close < 0)
        {
            return false;
        }
        string inner = text.Substring(index + 1, close - index - 1);
        bool symbol = false;
        foreach (string tag in tags)
        {
            if (inner == tag)
            {
                symbol = true;
                break;
            }
        }
        if (!symbol && inner.StartsWith("url="))
        {
            symbol = true;
        }
        if (!symbol && (inner.Length == 6 || inner.Length == 8))
        {
            symbol = true;
            foreach (char c in inner)
            {
                if (!Uri.IsHexDigit(c))
                {
                    symbol = false;
                    break;
                }
            }
        }
        if (symbol)
        {
            length = close - index + 1;
        }
        return symbol;
    }

    /// <summary>Width of one character at the given font size.</summary>
    internal static float GetGlyphWidth(char c, int fontSize)
    {
        if (c == '\t')
        {
            return fontSize * 2f;
        }
        bool fullWidth = c >= 0x1100 && !(c >= 0xFF61 && c <= 0xFFDC);
        return fullWidth ? fontSize : fontSize * 0.5f;
    }

    /// <summary>
    /// Breaks stripped text into lines: at each '\n', and when maxWidth &gt; 0 wherever the next
    /// word (a run of non-space half-width characters, or a single full-width character) would
    /// pass maxWidth. A word wider than maxWidth is split between characters.
    /// </summary>
    internal static List<string> WrapLines(string text, int fontSize, float maxWidth)
    {
        List<string> lines = new List<string>();
        foreach (string paragraph in (text ?? string.Empty).Split('\n'))
        {
            if (maxWidth <= 0f)
            {
                lines.Add(paragraph);
                continue;
            }
            StringBuilder line = new StringBuilder();
            float lineWidth = 0f;
            int i = 0;
            while (i < paragraph.Length)
            {
                int end = i + 1;
                if (GetGlyphWidth(paragraph[i], fontSize) < fontSize && paragraph[i] != ' ')
                {
                    while (end < paragraph.Length && paragraph[end] != ' ' && GetGlyphWidth(paragraph[end], fontSize) < fontSize)
                    {
                        end++;
                    }
                }
                string word = paragraph.Substring(i, end - i);
                float wordWidth = MeasureLine(word, fontSize);
                if (line.Length > 0 && lineWidth + wordWidth > maxWidth)
                {
                    lines.Add(line.ToString().TrimEnd(' '));
                    line.Length = 0;
                    lineWidth = 0f;
                    if (word == " ")
                    {
                        i = end;
                        continue;
                    }
                }
                if (line.Length == 0 && wordWidth > maxWidth)
                {
                    // The word alone is too wide: put as many characters as fit on this line.
                    int n = 1;
                    while (n < word.Length && MeasureLine(word.Substring(0, n + 1), fontSize) <= maxWidth)
                    {
                        n++;
                    }
                    lines.Add(word.Substring(0, n));
                    i += n;
                    continue;
                }
                line.Append(word);
                lineWidth += wordWidth;
                i = end;
            }
            lines.Add(line.ToString().TrimEnd(' '));
        }
        return lines;
    }

    /// <summary>Width of one line of stripped text.</summary>
    internal static float MeasureLine(string line, int fontSize)
    {
        float width = 0f;
        for (int i = 0; i < line.Length; i++)
        {
            width += GetGlyphWidth(line[i], fontSize);
        }
        return width;
    }

    /// <summary>Size of the given lines: the widest line by the line count times the line height.</summary>
    internal static Vector2 CalculatePrintedSize(List<string> lines, int fontSize)
    {
        float width = 0f;
        foreach (string line in lines)
        {
            width = Mathf.Max(width, MeasureLine(line, fontSize));
        }
        int count = Mathf.Max(lines.Count, 1);
        float height = count * fontSize;
        return new Vector2(width, height);
    }
}
