// Stand-in for the Holders plug-in: the game only imports the namespace and calls nothing in it.
namespace Holders
{
    internal static class NamespaceMarker
    {
    }
}
