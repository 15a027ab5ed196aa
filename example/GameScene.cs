using Mimenia.SDK;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// Does the host's part of the first scene: creates the objects that the scene would hold, with their
    /// serialised fields, and activates them together. The example and the tests both build the game through it.
    /// </summary>
    public static class GameScene
    {
        /// <summary>Starts the engine afresh and creates the scene's objects; the saved PlayerPrefs stay.</summary>
        public static GameObject Build()
        {
            EngineLoop.Reset();
            GameObject root = new GameObject("Scene");
            root.SetActive(false);

            GameObject camera = Child(root, "Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Child(root, "EventSystem").AddComponent<EventSystem>();

            GameObject data = Child(root, "DataManager");
            DataManager manager = data.AddComponent<DataManager>();
            GameData.Set(manager, "itemDatabase", GameData.LoadDatabase<ItemDatabase, ItemData>("items.json"));
            GameData.Set(manager, "experience", GameData.Fill(data.AddComponent<PlayerExperience>(), "levels.json"));

            GameObject player = Child(root, "Player");
            player.AddComponent<Player>();
            player.AddComponent<PlayerItems>();
            player.AddComponent<PlayerData>();

            root.SetActive(true);
            return root;
        }

        private static GameObject Child(GameObject _parent, string _name)
        {
            GameObject go = new GameObject(_name);
            go.transform.SetParent(_parent.transform);
            return go;
        }
    }
}
