using Mimenia.SDK;
using Mimenia.SDK.Entities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
    /// <summary>
    /// Does the host's part of the first scene: creates the objects that the scene would hold, with their
    /// serialised fields, and activates them together. The example and the tests both build the game through it.
    /// Each area of the game adds its objects in its own part of this class (GameScene.*.cs).
    /// </summary>
    public static partial class GameScene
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
            GameData.Set(manager, "itemDatabase", GameData.LoadDatabase<ItemDatabase, ItemData>("items"));
            GameData.Set(manager, "experience", GameData.Fill(data.AddComponent<PlayerExperience>(), "levels.json"));
            GameData.LoadDatabase<EntityDatabase, EntityData>("entities");

            GameObject player = Child(root, "Player");
            player.AddComponent<Player>();
            player.AddComponent<PlayerItems>();
            player.AddComponent<PlayerData>();
            GameData.Fill(player.AddComponent<PlayerEntities>(), "map.json");

            AddGui(root);
            AddPointers(root);
            AddZones(root, player);
            AddProduction(root, player);
            AddObstacles(root, player);
            AddTutorials(root, player);
            AddQuests(root, player);
            AddRoads(root, player);
            AddMoney(root, player);
            AddSocial(root, player);
            AddClickers(root, player);

            root.SetActive(true);
            return root;
        }

        static partial void AddGui(GameObject _root);

        static partial void AddPointers(GameObject _root);

        static partial void AddZones(GameObject _root, GameObject _player);

        static partial void AddProduction(GameObject _root, GameObject _player);

        static partial void AddObstacles(GameObject _root, GameObject _player);

        static partial void AddTutorials(GameObject _root, GameObject _player);

        static partial void AddQuests(GameObject _root, GameObject _player);

        static partial void AddRoads(GameObject _root, GameObject _player);

        static partial void AddMoney(GameObject _root, GameObject _player);

        static partial void AddSocial(GameObject _root, GameObject _player);

        static partial void AddClickers(GameObject _root, GameObject _player);

        public static GameObject Child(GameObject _parent, string _name)
        {
            GameObject go = new GameObject(_name);
            go.transform.SetParent(_parent.transform);
            return go;
        }
    }
}
