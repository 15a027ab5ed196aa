// Stand-in for A* Pathfinding's RVOController: the local-avoidance component, switched on and off by the game; nothing is simulated.
using UnityEngine;

namespace Pathfinding.RVO
{
    public class RVOController : MonoBehaviour
    {
    }
}
