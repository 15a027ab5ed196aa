// Stand-in for A* Pathfinding's MonoModifier: a component that post-processes a Path.
using UnityEngine;

namespace Pathfinding
{
    public abstract class MonoModifier : MonoBehaviour
    {
        /// <summary>
        /// Modifiers run in ascending Order.
        /// </summary>
        public abstract int Order { get; }

        public abstract void Apply(Path _p);
    }
}
