// Stand-in for Master Audio's namespace DarkTonic.MasterAudio (not available here): eight game files import it but use none of its types, so the namespace only has to exist.
namespace DarkTonic.MasterAudio
{
    internal static class NamespacePlaceholder
    {
    }
}
