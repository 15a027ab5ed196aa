using System;
using Pathfinding;
using UnityEngine;

namespace Mimenia.SDK.Road
{
    /// <summary>
    /// Клетка дороги: точка сетки дороги (Point, в координатах дороги, кратная CellWidth и CellHeight),
    /// её тип по соседям и узлы сетки A* под ней. Две клетки одной дороги в одной точке равны.
    /// </summary>
    [Serializable]
    public class RoadPoint
    {
        public Vector2 Point;
        public RoadPointType Type;
        /// <summary>
        /// A locked cell keeps its type: neighbours join it only from the sides its type has.
        /// </summary>
        public bool Locked;
        [NonSerialized]
        public bool IsCross;
        [NonSerialized]
        public RoadBase Road;

        /// <summary>
        /// The cell of the road's grid nearest to a point given in the road's coordinates.
        /// </summary>
        public RoadPoint(Vector2 _point, RoadBase _road)
        {
            Road = _road;
            Point = new Vector2(Mathf.Round(_point.x / _road.CellWidth) * _road.CellWidth, Mathf.Round(_point.y / _road.CellHeight) * _road.CellHeight);
        }

        /// <summary>
        /// The cell under a world point.
        /// </summary>
        public RoadPoint(Vector3 _worldPoint, RoadBase _road) : this((_worldPoint - _road.transform.position).xz(), _road)
        {
        }

        public Vector2 PointToWorld
        {
            get { return Point + Road.transform.position.xz(); }
        }

        public Vector3 PointToWorld3D
        {
            get { return new Vector3(PointToWorld.x, Road.transform.position.y, PointToWorld.y); }
        }

        /// <summary>
        /// The A* nodes under the cell, column by column from the bottom left: for a cell of 3×3 nodes index 4 is
        /// the middle, 1 and 7 the middles of the left and right sides, 3 and 5 of the bottom and top.
        /// </summary>
        public GraphNode[] GetPointNodes()
        {
            var nodes = AstarPath.active.astarData.gridGraph.GetNodesInArea(new Bounds(PointToWorld3D, new Vector3(Road.CellWidth, 100f, Road.CellHeight)));
            var result = nodes.ToArray();
            Pathfinding.Util.ListPool<GraphNode>.Release(nodes);
            return result;
        }

        /// <summary>
        /// Whether the first node of the other cell lies under this one (a footpath cell under a road cell).
        /// </summary>
        public bool NodesContainPoint(RoadPoint _other)
        {
            var first = _other.GetPointNodes();
            return first.Length > 0 && Array.IndexOf(GetPointNodes(), first[0]) >= 0;
        }

        /// <summary>
        /// A cell can be built when the grid covers it whole with walkable nodes.
        /// </summary>
        public bool IsAvailible()
        {
            var grid = AstarPath.active.astarData.gridGraph;
            var nodes = GetPointNodes();
            if (nodes.Length != Mathf.RoundToInt(Road.CellWidth / grid.nodeSize) * Mathf.RoundToInt(Road.CellHeight / grid.nodeSize))
            {
                return false;
            }
            foreach (var node in nodes)
            {
                if (!node.Walkable)
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object _obj)
        {
            var other = _obj as RoadPoint;
            return !ReferenceEquals(other, null) && other.Point == Point && other.Road == Road;
        }

        public override int GetHashCode()
        {
            return Point.GetHashCode();
        }

        public static bool operator ==(RoadPoint _a, RoadPoint _b)
        {
            return ReferenceEquals(_a, null) ? ReferenceEquals(_b, null) : _a.Equals(_b);
        }

        public static bool operator !=(RoadPoint _a, RoadPoint _b)
        {
            return !(_a == _b);
        }
    } // class RoadPoint
} // namespace Mimenia.SDK.Road
