/*
 * Ways to handle a missing CSV field: error, empty or null.
 */
namespace LumenWorks.Framework.IO.Csv
{
    public enum MissingFieldAction
    {
        ParseError = 0,
        ReplaceByEmpty = 1,
        ReplaceByNull = 2
    }
}
