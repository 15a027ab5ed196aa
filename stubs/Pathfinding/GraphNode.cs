// Stand-in for A* Pathfinding's GraphNode and GridNode: a graph node with a position, a tag, an index and walkability.
using System.Threading;

namespace Pathfinding
{
    public abstract class GraphNode
    {
        static int lastNodeIndex;

        readonly int nodeIndex;

        /// <summary>
        /// World position of the node's centre, in millimetres.
        /// </summary>
        public Int3 position;

        protected GraphNode()
        {
            // Every node gets its own index, unique across all graphs, as A* hands them out.
            nodeIndex = Interlocked.Increment(ref lastNodeIndex);
            Walkable = true;
        }

        /// <summary>
        /// Tag used by the game to mark what lies on the node (road, crossing, ...); 0 by default.
        /// </summary>
        public uint Tag { get; set; }

        public int NodeIndex
        {
            get { return nodeIndex; }
        }

        public bool Walkable { get; set; }
    }

    public class GridNode : GraphNode
    {
        public GridNode(int _x, int _z)
        {
            XCoordinateInGrid = _x;
            ZCoordinateInGrid = _z;
        }

        public int XCoordinateInGrid { get; private set; }

        public int ZCoordinateInGrid { get; private set; }
    }
}
