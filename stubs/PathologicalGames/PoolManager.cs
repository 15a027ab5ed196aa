// Stand-in for PathologicalGames' PoolManager: the named SpawnPools of the scene. The game's files use it without the library's using line, so it sits in the global namespace.
using PathologicalGames;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}
