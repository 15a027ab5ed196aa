// Stand-in for A* Pathfinding's NavGraph: the base of the graphs AstarPath holds.
using UnityEngine;

namespace Pathfinding
{
    public abstract class NavGraph
    {
        /// <summary>
        /// Builds the graph's nodes anew.
        /// </summary>
        public abstract void Scan();
    }
}
