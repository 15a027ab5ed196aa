/*
 * Sets up the map's movement and the units that use it. It adds an A* grid graph, the road edit
 * window with its orientation parts, the cow's view and the version updates. It clears two save
 * subscriptions, then builds the footpaths, the road, their hidden flags, the static road pack and
 * the car spawner from roads.json. Next come a bus stop, the customer spawner with a counter path
 * and a walk path, and a citizen spawner with two kinds. AddShipAndTrain then builds the port and
 * export station views, both made with ViewPrefab, and adds both as map defaults.
 */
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
        /// (the cars' target), the car spawner with its car, the customer spawner with the customer's paths, and the citizen
        /// spawner with two kinds (the second from level 5); the orientation parts, the cow's view and the version updates
        /// of GameScene.Town.cs.
        /// </summary>
        static partial void AddRoads(GameObject _root, GameObject _player)
        {
            AstarPath astar = Child(_root, "A*").AddComponent<AstarPath>();
            // A single grid graph of 61 by 61 nodes of size 1 covers 61 units on each side.
            astar.astarData.graphs = new NavGraph[] { new GridGraph { width = 61, depth = 61, nodeSize = 1f } };

            GameObject canvas = _root.GetComponentInChildren<Canvas>(true).gameObject;
            Ui<WindowBackground>(canvas, "WindowBackground");
            UIRoadEditInterface edit = Ui<UIRoadEditInterface>(canvas, "UIRoadEditInterface");
            edit.ConfirmButton = Ui<Button>(edit.gameObject, "Confirm");
            edit.CancelButton = Ui<Button>(edit.gameObject, "Cancel");
            edit.PaymentText = Ui<Text>(edit.gameObject, "Payment");
            AddOrientation(_root, edit);
            AddCowView();
            AddVersionUpdates(_root);

            // A fresh start has no save subscriptions: those of a previous scene in this process go.
            PlayerData.SerializationUnsubscribe("pathPoints");
            // Both keys are cleared before the Path and TheRoad components below are created.
            PlayerData.SerializationUnsubscribe("roadPoints");
            using (JsonDocument doc = JsonDocument.Parse(GameData.Read("roads.json")))
            {
                JsonElement data = doc.RootElement;
                Path path = Child(_root, "Footpaths").AddComponent<Path>();
                // The footpath's fields come from the "path" object, and the flags are assigned
                // after it, so the JSON does not set them.
                JsonUtility.FromJsonOverwrite(data.GetProperty("path").GetRawText(), path);
                path.Flags = new[] { Child(path.gameObject, "Flag").AddComponent<PathFlag>() };
                TheRoad road = Child(_root, "Road").AddComponent<TheRoad>();
                JsonUtility.FromJsonOverwrite(data.GetProperty("road").GetRawText(), road);
                road.Flags = new[] { Child(road.gameObject, "Flag 1").AddComponent<RoadFlag>(), Child(road.gameObject, "Flag 2").AddComponent<RoadFlag>() };
                // The second road flag starts one cell width along x; for example, a CellWidth of
                // 2 puts it at (2,0,0).
                road.Flags[1].defaultPosition = new Vector3(road.CellWidth, 0f, 0f);
                // All three flags start hidden.
                foreach (RoadFlagBase flag in path.Flags) flag.gameObject.SetActive(false);
                foreach (RoadFlagBase flag in road.Flags) flag.gameObject.SetActive(false);
                // The pack is held in a static on RoadBuilder, not on a scene object.
                RoadBuilder.Pack = JsonUtility.FromJson<RoadBuilder.RoadPack>(data.GetProperty("pack").GetRawText());

                GameObject car = new GameObject("Car");
                car.AddComponent<TownUnit>().Speed = 4f;
                car.AddComponent<RoadPathModifier>();
                CarSpawner cars = Child(_root, "Cars").AddComponent<CarSpawner>();
                // The spawner's fields are set from JSON first, so the Cars array on the next line
                // overrides any cars given in the JSON.
                JsonUtility.FromJsonOverwrite(data.GetProperty("cars").GetRawText(), cars);
                cars.Cars = new[] { EngineLoop.MakePrefab(car).GetComponent<TownUnit>() };
            }

            GameObject stop = new GameObject("Bus stop view");
            stop.AddComponent<EntityView>();
            EntityDatabase.instance[61].View = EngineLoop.MakePrefab(stop);
            // This default has ID 60 but Data 61, the bus stop whose view is set above. Entity
            // 60's own view is the customer view set below.
            _player.GetComponent<PlayerEntities>().Defaults.Add(new EntityDefaults { ID = 60, Data = 61, Position = new Vector3(3, 0, 3) });

            GameObject customer = new GameObject("Customer view");
            // Customers move without the navigator.
            customer.AddComponent<TownUnit>().MoveAroundWithNavigator = false;
            EntityDatabase.instance[60].View = EngineLoop.MakePrefab(customer);
            GameObject customers = Child(_root, "Customers");
            CustomerSpawner spawner = customers.AddComponent<CustomerSpawner>();
            spawner.PlayerBase = new UnitPath { Root = Child(customers, "Counter").transform };
            // The counter path has a single position, at (-3,0,3).
            Child(spawner.PlayerBase.Root.gameObject, "At the counter").AddComponent<UnitPathPosition>().transform.position = new Vector3(-3, 0, 3);
            var walk = new CustomerSpawner.UnitPathInfo { Unit = EntityDatabase.instance[60] };
            walk.Path.Root = Child(customers, "Walk").transform;
            // The walk path visits the square at (6,0,-3) and then the park at (-6,0,-3), in the
            // order they are added.
            Child(walk.Path.Root.gameObject, "Square").AddComponent<UnitPathPosition>().transform.position = new Vector3(6, 0, -3);
            Child(walk.Path.Root.gameObject, "Park").AddComponent<UnitPathPosition>().transform.position = new Vector3(-6, 0, -3);
            GameData.Set(spawner, "Pathes", new List<CustomerSpawner.UnitPathInfo> { walk });
            // Neither kind needs any quests, and they get empty arrays rather than null. Only the
            // second kind sets a level, 5.
            Child(_root, "Citizens").AddComponent<CitizenSpawner>().mobs = new[]
            {
                new CitizenSpawner.MobKind { Entity = EntityDatabase.instance[62], NeededQuests = new QuestData[0], HomePoint = new Vector3(-10, 0, -6) },
                new CitizenSpawner.MobKind { Entity = EntityDatabase.instance[63], Level = 5, NeededQuests = new QuestData[0], HomePoint = new Vector3(-10, 0, -8) },
            };
            AddShipAndTrain(_player);
        }

        /// <summary>
        /// The port (its DeskShipController with three boxes, and the ship that sails 10 units out) and the export
        /// station (its Train: engine, follow point and the carriage prefab), both premade on the map.
        /// </summary>
        static void AddShipAndTrain(GameObject _player)
        {
            GameObject port = new GameObject("Port view");
            // The port is built inactive so that its parts wake only when ViewPrefab activates it.
            port.SetActive(false);
            PortBox[] boxes = new PortBox[3];
            // Each of the three port boxes gets its own Animator on its child.
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i] = Child(port, "Box " + i).AddComponent<PortBox>();
                boxes[i].MyAnimator = boxes[i].gameObject.AddComponent<Animator>();
            }
            GameData.Set(port.AddComponent<DeskShipController>(), "_portBox", boxes);
            Vehicle ship = Child(port, "Ship").AddComponent<Vehicle>();
            ship.Way = new[] { Child(port, "Pier").transform, Child(port, "Sea").transform };
            // The ship's second waypoint is 10 units along -z from the port.
            ship.Way[1].localPosition = new Vector3(0f, 0f, -10f);
            EntityDatabase.instance[65].View = ViewPrefab(port);

            GameObject carriage = new GameObject("Carriage");
            Carriage part = carriage.AddComponent<Carriage>();
            part.Animators = new[] { Child(carriage, "Wagon").AddComponent<Animator>() };
            part.PresentAnimator = Child(carriage, "Present").AddComponent<Animator>();
            GameObject station = new GameObject("Export station view");
            station.SetActive(false);
            Train train = Child(station, "Train").AddComponent<Train>();
            train.Way = new[] { Child(station, "Platform").transform, Child(station, "Away").transform };
            // The train's second waypoint is 10 units along +x from the station, and carriages are
            // parented to the station.
            train.Way[1].localPosition = new Vector3(10f, 0f, 0f);
            train.CarriageParent = station.transform;
            train.CarriageFollowPoint = Child(train.gameObject, "Coupling").transform;
            train.defaultCarriage = EngineLoop.MakePrefab(carriage).GetComponent<Carriage>();
            GameData.Set(train, "anim", Child(train.gameObject, "Engine").AddComponent<Animator>());
            // The engine animator's speed is set to 1 per unit.
            GameData.Set(train, "animatorSpeedPerUnit", 1f);
            EntityDatabase.instance[66].View = ViewPrefab(station);

            List<EntityDefaults> defaults = _player.GetComponent<PlayerEntities>().Defaults;
            defaults.Add(new EntityDefaults { ID = 65, Data = 65, Position = new Vector3(-8, 0, -10) });
            defaults.Add(new EntityDefaults { ID = 66, Data = 66, Position = new Vector3(12, 0, -10) });
        }

        /// <summary>A view built inactive (so its parts wake with their fields set) made a prefab.</summary>
        static GameObject ViewPrefab(GameObject _view)
        {
            // The same object that was passed in is returned, now made a prefab and active again.
            EngineLoop.MakePrefab(_view).SetActive(true);
            return _view;
        }
    }
}
