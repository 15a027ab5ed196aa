// Stand-in for A* Pathfinding's Path: the result of a search, as the modifiers read and rewrite it; no search is run here.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class Path
    {
        /// <summary>
        /// The path's points in world space; modifiers replace it with their own lists.
        /// </summary>
        public List<Vector3> vectorPath;
    }
}
