// Stand-in for A* Pathfinding's AstarPath: the scene's graph holder; it scans its graphs, it searches no paths.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    /// <summary>
    /// The AstarPath of the scene, set in Awake.
    /// </summary>
    public static AstarPath active;

    public AstarData astarData = new AstarData();

    public bool scanOnStartup = true;

    void Awake()
    {
        active = this;
        if (scanOnStartup)
        {
            Scan();
        }
    }

    void OnDestroy()
    {
        if (active == this)
        {
            active = null;
        }
    }

    /// <summary>
    /// Rebuilds the nodes of every graph.
    /// </summary>
    public void Scan()
    {
        foreach (var graph in astarData.graphs)
        {
            graph.Scan();
        }
    }
}
