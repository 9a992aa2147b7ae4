/*
 * Flags for trimming CSV values; All (3) is UnquotedOnly and QuotedOnly combined.
 */
using System;

namespace LumenWorks.Framework.IO.Csv
{
    [Flags]
    public enum ValueTrimmingOptions
    {
        None = 0,
        UnquotedOnly = 1,
        QuotedOnly = 2,
        All = 3
    }
}
