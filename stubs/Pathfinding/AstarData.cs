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

        public NavGraph AddGraph(Type _type)
        {
            if (!typeof(NavGraph).IsAssignableFrom(_type) || _type.IsAbstract)
            {
                throw new ArgumentException("Not a graph type: " + _type);
            }
            var graph = (NavGraph)Activator.CreateInstance(_type);
            var list = new List<NavGraph>(graphs);
            list.Add(graph);
            graphs = list.ToArray();
            return graph;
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
