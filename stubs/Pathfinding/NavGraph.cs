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

        /// <summary>
        /// Nearest node to the point, whatever its walkability (as A*'s unconstrained query).
        /// </summary>
        public abstract NNInfo GetNearest(Vector3 _position);
    }
}
