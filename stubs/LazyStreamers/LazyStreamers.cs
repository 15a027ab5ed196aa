// Stand-in for the LazyStreamers plug-in: the game only imports the namespace and calls nothing in it.
namespace LazyStreamers
{
    internal static class NamespaceMarker
    {
    }
}
