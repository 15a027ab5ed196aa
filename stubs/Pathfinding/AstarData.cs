// Stand-in for A* Pathfinding's AstarData: the list of graphs an AstarPath holds.
using System;
using System.Collections.Generic;

namespace Pathfinding
{
    [Serializable]
    public class AstarData
    {
        public NavGraph[] graphs = new NavGraph[0];

        /// <summary>
        /// The first grid graph, or null.
        /// </summary>
        public GridGraph gridGraph
        {
            get { return (GridGraph)FindGraphOfType(typeof(GridGraph)); }
        }

        public NavGraph FindGraphOfType(Type _type)
        {
            foreach (var graph in graphs)
            {
                if (graph != null && _type.IsInstanceOfType(graph))
                {
                    return graph;
                }
            }
            return null;
        }
    }
}
