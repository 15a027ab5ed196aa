// Stand-in for A* Pathfinding's NNInfo: the answer of a nearest-node query.
using UnityEngine;

namespace Pathfinding
{
    public struct NNInfo
    {
        public GraphNode node;

        /// <summary>
        /// The query point clamped onto the found node's cell.
        /// </summary>
        public Vector3 clampedPosition;

        public NNInfo(GraphNode _node)
        {
            node = _node;
            clampedPosition = _node != null ? (Vector3)_node.position : Vector3.zero;
        }
    }
}
