// Stand-in for A* Pathfinding's GridGraph: a flat, axis-aligned grid of walkable nodes centred on `center`; no physics checks.
using System;
using System.Collections.Generic;
using Pathfinding.Util;
using UnityEngine;

namespace Pathfinding
{
    public class GridGraph : NavGraph
    {
        /// <summary>
        /// Number of nodes along X.
        /// </summary>
        public int width;

        /// <summary>
        /// Number of nodes along Z.
        /// </summary>
        public int depth;

        /// <summary>
        /// Side of one cell in world units.
        /// </summary>
        public float nodeSize = 1f;

        /// <summary>
        /// World centre of the whole grid; every node lies at center.y.
        /// </summary>
        public Vector3 center;

        /// <summary>
        /// Nodes row by row: the node at (x, z) is nodes[z * width + x]. Null until scanned.
        /// </summary>
        public GridNode[] nodes;

        public override void Scan()
        {
            if (width <= 0 || depth <= 0 || nodeSize <= 0f)
            {
                nodes = new GridNode[0];
                return;
            }

            nodes = new GridNode[width * depth];
            for (int z = 0; z < depth; z++)
            {
                for (int x = 0; x < width; x++)
                {
                    var node = new GridNode(x, z);
                    node.position = (Int3)CellToWorld(x + 0.5f, z + 0.5f);
                    nodes[z * width + x] = node;
                }
            }
        }

        /// <summary>
        /// The node of the cell under the point, the point being clamped into the grid first.
        /// </summary>
        public NNInfo GetNearest(Vector3 _position)
        {
            if (nodes == null || nodes.Length == 0)
            {
                return new NNInfo(null);
            }

            float gx = (_position.x - center.x) / nodeSize + width * 0.5f;
            float gz = (_position.z - center.z) / nodeSize + depth * 0.5f;
            int x = Mathf.Clamp((int)Math.Floor(gx), 0, width - 1);
            int z = Mathf.Clamp((int)Math.Floor(gz), 0, depth - 1);

            var info = new NNInfo(nodes[z * width + x]);
            info.clampedPosition = CellToWorld(Mathf.Clamp(gx, x, x + 1f), Mathf.Clamp(gz, z, z + 1f));
            return info;
        }

        /// <summary>
        /// Nodes whose position lies inside the bounds (height included), column by column, in a list
        /// claimed from ListPool.
        /// </summary>
        public List<GraphNode> GetNodesInArea(Bounds _bounds)
        {
            var inArea = ListPool<GraphNode>.Claim();
            if (nodes == null || nodes.Length == 0)
            {
                return inArea;
            }

            Vector3 min = _bounds.min;
            Vector3 max = _bounds.max;
            int minX = Mathf.Clamp((int)Math.Floor((min.x - center.x) / nodeSize + width * 0.5f), 0, width - 1);
            int maxX = Mathf.Clamp((int)Math.Floor((max.x - center.x) / nodeSize + width * 0.5f), 0, width - 1);
            int minZ = Mathf.Clamp((int)Math.Floor((min.z - center.z) / nodeSize + depth * 0.5f), 0, depth - 1);
            int maxZ = Mathf.Clamp((int)Math.Floor((max.z - center.z) / nodeSize + depth * 0.5f), 0, depth - 1);

            // Column by column, as A* walks a region: x outer, z inner.
            for (int x = minX; x <= maxX; x++)
            {
                for (int z = minZ; z <= maxZ; z++)
                {
                    GridNode node = nodes[z * width + x];
                    if (_bounds.Contains((Vector3)node.position))
                    {
                        inArea.Add(node);
                    }
                }
            }
            return inArea;
        }

        /// <summary>
        /// World point of a position given in cells from the grid's corner.
        /// </summary>
        Vector3 CellToWorld(float _gx, float _gz)
        {
            return new Vector3(
                center.x + (_gx - width * 0.5f) * nodeSize,
                center.y,
                center.z + (_gz - depth * 0.5f) * nodeSize);
        }
    }
}
