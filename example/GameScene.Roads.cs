using System.Collections.Generic;
using System.Text.Json;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Road;
using Mimenia.SDK.Saves.DataObjects;
using Pathfinding;
using Path = Mimenia.SDK.Road.Path;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The A* grid over the map (61 × 61 cells of 1, centred on the origin), the road and the footpaths of
        /// src/Data/roads.json with their flags and the edit window, the background that takes map clicks, a bus stop
        /// (the cars' target), the car spawner with its car, and the customer spawner with the customer's paths.
        /// </summary>
        static partial void AddRoads(GameObject _root, GameObject _player)
        {
            AstarPath astar = Child(_root, "A*").AddComponent<AstarPath>();
            astar.astarData.graphs = new NavGraph[] { new GridGraph { width = 61, depth = 61, nodeSize = 1f } };

            GameObject canvas = _root.GetComponentInChildren<Canvas>(true).gameObject;
            Ui<WindowBackground>(canvas, "WindowBackground");
            UIRoadEditInterface edit = Ui<UIRoadEditInterface>(canvas, "UIRoadEditInterface");
            edit.ConfirmButton = Ui<Button>(edit.gameObject, "Confirm");
            edit.CancelButton = Ui<Button>(edit.gameObject, "Cancel");
            edit.PaymentText = Ui<Text>(edit.gameObject, "Payment");

            // A fresh start has no save subscriptions: those of a previous scene in this process go.
            PlayerData.SerializationUnsubscribe("pathPoints");
            PlayerData.SerializationUnsubscribe("roadPoints");
            using (JsonDocument doc = JsonDocument.Parse(GameData.Read("roads.json")))
            {
                JsonElement data = doc.RootElement;
                Path path = Child(_root, "Footpaths").AddComponent<Path>();
                JsonUtility.FromJsonOverwrite(data.GetProperty("path").GetRawText(), path);
                path.Flags = new[] { Child(path.gameObject, "Flag").AddComponent<PathFlag>() };
                TheRoad road = Child(_root, "Road").AddComponent<TheRoad>();
                JsonUtility.FromJsonOverwrite(data.GetProperty("road").GetRawText(), road);
                road.Flags = new[] { Child(road.gameObject, "Flag 1").AddComponent<RoadFlag>(), Child(road.gameObject, "Flag 2").AddComponent<RoadFlag>() };
                road.Flags[1].defaultPosition = new Vector3(road.CellWidth, 0f, 0f);
                foreach (RoadFlagBase flag in path.Flags) flag.gameObject.SetActive(false);
                foreach (RoadFlagBase flag in road.Flags) flag.gameObject.SetActive(false);
                RoadBuilder.Pack = JsonUtility.FromJson<RoadBuilder.RoadPack>(data.GetProperty("pack").GetRawText());

                GameObject car = new GameObject("Car");
                car.AddComponent<TownUnit>().Speed = 4f;
                car.AddComponent<RoadPathModifier>();
                CarSpawner cars = Child(_root, "Cars").AddComponent<CarSpawner>();
                JsonUtility.FromJsonOverwrite(data.GetProperty("cars").GetRawText(), cars);
                cars.Cars = new[] { EngineLoop.MakePrefab(car).GetComponent<TownUnit>() };
            }

            GameObject stop = new GameObject("Bus stop view");
            stop.AddComponent<EntityView>();
            EntityDatabase.instance[61].View = EngineLoop.MakePrefab(stop);
            _player.GetComponent<PlayerEntities>().Defaults.Add(new EntityDefaults { ID = 60, Data = 61, Position = new Vector3(3, 0, 3) });

            GameObject customer = new GameObject("Customer view");
            customer.AddComponent<TownUnit>().MoveAroundWithNavigator = false;
            EntityDatabase.instance[60].View = EngineLoop.MakePrefab(customer);
            GameObject customers = Child(_root, "Customers");
            CustomerSpawner spawner = customers.AddComponent<CustomerSpawner>();
            spawner.PlayerBase = new UnitPath { Root = Child(customers, "Counter").transform };
            Child(spawner.PlayerBase.Root.gameObject, "At the counter").AddComponent<UnitPathPosition>().transform.position = new Vector3(-3, 0, 3);
            var walk = new CustomerSpawner.UnitPathInfo { Unit = EntityDatabase.instance[60] };
            walk.Path.Root = Child(customers, "Walk").transform;
            Child(walk.Path.Root.gameObject, "Square").AddComponent<UnitPathPosition>().transform.position = new Vector3(6, 0, -3);
            Child(walk.Path.Root.gameObject, "Park").AddComponent<UnitPathPosition>().transform.position = new Vector3(-6, 0, -3);
            GameData.Set(spawner, "Pathes", new List<CustomerSpawner.UnitPathInfo> { walk });
        }
    }
}
