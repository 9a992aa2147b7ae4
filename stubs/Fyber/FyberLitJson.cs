// Stand-in for the Fyber SDK's namespace FyberLitJson (not available here): src/FyberPlugin imports it but uses none of its types, so the namespace only has to exist.
namespace FyberLitJson
{
    internal static class NamespacePlaceholder
    {
    }
}
