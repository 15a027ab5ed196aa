// Stand-in for ootii's Camera Controller (namespace com.ootii.Cameras): the game only imports the namespace and calls nothing in it.
namespace com.ootii.Cameras
{
    internal static class NamespaceMarker
    {
    }
}
