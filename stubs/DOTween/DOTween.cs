// Stand-in for DOTween's namespace DG.Tweening (not available here): three game files import it but use none of its types, so the namespace only has to exist.
namespace DG.Tweening
{
    internal static class NamespacePlaceholder
    {
    }
}
