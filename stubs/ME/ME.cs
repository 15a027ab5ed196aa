// Stand-in for the ME plug-in: the game only imports the namespace and calls nothing in it.
namespace ME
{
    internal static class NamespaceMarker
    {
    }
}
