/*
 * Finds a route across the road grid from a start cell to EndPoint using an A*-style search. Each
 * round sorts the candidates by cost so far plus Manhattan distance, expands the cheapest one, and
 * adds or improves its four side neighbours. GetNeibours builds the neighbour nodes and their
 * costs, FindPath runs the loop, and GetPathForNode follows the CameFrom links back. Road supplies
 * the cell sizes and is passed to every probed RoadPoint, so both Road and EndPoint must be set
 * before FindPath is called.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

namespace Mimenia.SDK.Road
{
    public class RoadSearcher
    {
        public RoadSearcher(RoadBase road, RoadPoint endPoint)
        {
            Road = road;
            EndPoint = endPoint;
        }

        public RoadBase Road { get; set; }
        public RoadPoint EndPoint { get; set; }

        /// <summary>
        /// Probes the cells one step right, left, down and up, and keeps only those whose
        /// IsAvailible returns true. Every step adds CellWidth to the cost, vertical steps
        /// included. The estimate is the Manhattan distance to EndPoint; for example, a cell at
        /// (2,0) with EndPoint at (3,2) gets LengthToEnd 1 + 2 = 3.
        /// </summary>
        List<RoadNode> GetNeibours(RoadNode roadNode)
        {
            var neibours = new List<RoadNode>();
            var neiboursRP = new[]
            {
                new RoadPoint(roadNode.RoadPoint.Point + new Vector2(Road.CellWidth, 0f), Road),
                new RoadPoint(roadNode.RoadPoint.Point + new Vector2(-Road.CellWidth, 0f), Road),
                new RoadPoint(roadNode.RoadPoint.Point + new Vector2(0f, -Road.CellHeight), Road),
                new RoadPoint(roadNode.RoadPoint.Point + new Vector2(0f, Road.CellHeight), Road)
            };
            foreach(var point in neiboursRP)
            {
                if (point.IsAvailible())
                {
                    var node = new RoadNode()
                    {
                        RoadPoint = point,
                        CameFrom = roadNode,
                        LengthFromStart = roadNode.LengthFromStart + Road.CellWidth,
                        LengthToEnd = Math.Abs(EndPoint.Point.x - point.Point.x) + Math.Abs(EndPoint.Point.y - point.Point.y)
                    };
                    neibours.Add(node);
                }
            }
            return neibours;
        }

        /// <summary>
        /// Returns the cells from EndPoint back to startPoint, end first. It returns an empty list
        /// if the candidates run out. visitedPoints holds the nodes still waiting to be expanded,
        /// and unvisitedPoints holds the ones already expanded.
        /// </summary>
        public List<RoadPoint> FindPath(RoadPoint startPoint)
        {
            var visitedPoints = new List<RoadNode>();
            var unvisitedPoints = new List<RoadNode>();
            var firstNode = new RoadNode()
            {
                RoadPoint = startPoint,
                CameFrom = null,
                LengthFromStart = 0f,
                LengthToEnd = Math.Abs(startPoint.Point.x - EndPoint.Point.x) + Math.Abs(startPoint.Point.y - EndPoint.Point.y)
            };
            visitedPoints.Add(firstNode);


            // Each round bubble-sorts the whole candidate list ascending by FullLength, so the
            // first node has the lowest cost plus estimate. Ties keep their order because only
            // strictly greater pairs swap.
            while(visitedPoints.Count > 0)
            {
                //сортировка
                for (int i = 0; i < visitedPoints.Count - 1; i++)
                {
                    for (int j = 0; j < visitedPoints.Count - i - 1; j++)
                    {
                        if (visitedPoints[j].FullLength > visitedPoints[j + 1].FullLength)
                        {
                            var pointTemp = visitedPoints[j];
                            visitedPoints[j] = visitedPoints[j + 1];
                            visitedPoints[j + 1] = pointTemp;
                        }
                    }
                }

                // Arrival is decided by comparing cell positions, not node objects.
                var minNode = visitedPoints.First();
                if (minNode.RoadPoint.Point == EndPoint.Point)
                {
                    return GetPathForNode(minNode);
                }
                else
                {
                    visitedPoints.Remove(minNode);
                    unvisitedPoints.Add(minNode);
                    // Once more than 100 cells have been expanded, the search logs a message and
                    // returns an empty list, so a far or unreachable EndPoint ends the search
                    // instead of growing it further.
                    if (unvisitedPoints.Count > 100)
                    {
                        Debug.Log("too long way for me");
                        return new List<RoadPoint>();
                    }
                    foreach (var neibour in GetNeibours(minNode))
                    {
                        // Neighbours whose cell has already been expanded are skipped.
                        bool contain = false;
                        foreach (var unvisitedPoint in unvisitedPoints)
                        {
                            if (unvisitedPoint.RoadPoint == neibour.RoadPoint)
                            {
                                contain = true;
                                break;
                            }
                        }
                        if (!contain)
                        {
                            // If the neighbour is already a candidate, its cost is lowered and its
                            // parent set to minNode, but only when this route is shorter.
                            // Otherwise the new node joins the candidates.
                            RoadNode foundPoint = null;
                            foreach (var visitedPoint in visitedPoints)
                            {
                                if (visitedPoint.RoadPoint == neibour.RoadPoint)
                                {
                                    foundPoint = visitedPoint;
                                }
                            }
                            if (foundPoint == null)
                            {
                                visitedPoints.Add(neibour);
                            }
                            else
                            {
                                if (foundPoint.LengthFromStart > neibour.LengthFromStart)
                                {
                                    foundPoint.CameFrom = minNode;
                                    foundPoint.LengthFromStart = neibour.LengthFromStart;
                                }
                            }
                        }
                    }
                }
            }
            return new List<RoadPoint>();
        }

        /// <summary>
        /// Follows CameFrom until it reaches the start node, whose CameFrom is null, so the list
        /// runs from the given node back to the start.
        /// </summary>
        List<RoadPoint> GetPathForNode(RoadNode roadNode)
        {
            var result = new List<RoadPoint>();

            RoadNode point = roadNode;
            while(point != null)
            {
                result.Add(point.RoadPoint);
                point = point.CameFrom;
            }
            return result;
        }

        /// <summary>
        /// Search node for one grid cell: LengthFromStart is the cost so far, LengthToEnd is the
        /// Manhattan estimate, and their sum FullLength orders the candidates.
        /// </summary>
        class RoadNode
        {
            public RoadPoint RoadPoint { get; set; }
            public float LengthFromStart { get; set; }
            public RoadNode CameFrom { get; set; }
            public float LengthToEnd { get; set; }

            public float FullLength { get { return LengthFromStart + LengthToEnd; } }
        }
    }
}
