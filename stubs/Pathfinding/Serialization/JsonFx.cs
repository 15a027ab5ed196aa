// Stand-in for the JsonFx serializer bundled with A* Pathfinding: the game only imports the namespace and calls nothing in it.
namespace Pathfinding.Serialization.JsonFx
{
    internal static class NamespaceMarker
    {
    }
}
