using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// Does the host's part of the first scene: creates the objects that the scene would hold. The example and the tests both build the game through it.
    /// </summary>
    public static class GameScene
    {
        /// <summary>Starts the engine afresh and creates the scene's objects; the saved PlayerPrefs stay.</summary>
        public static GameObject Build()
        {
            EngineLoop.Reset();
            GameObject root = new GameObject("Scene");
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.SetParent(root.transform);
            GameObject events = new GameObject("EventSystem");
            events.AddComponent<EventSystem>();
            events.transform.SetParent(root.transform);
            return root;
        }
    }
}
