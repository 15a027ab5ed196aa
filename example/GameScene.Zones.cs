using System.Collections.Generic;
using System.Text.Json;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Saves.DataObjects;
using UnityEngine;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The zones of src/Data/zones.json under one AreaManager with its unlock terms (AreaInfoByOrder), a border
        /// for each locked zone, the unlock markers, the wild animals, the zones' save on the player and a thicket
        /// in the first locked zone whose view is shadowed while the zone is locked. Each zone takes its taps with a
        /// collider on the Area layer.
        /// </summary>
        static partial void AddZones(GameObject _root, GameObject _player)
        {
            _player.AddComponent<AreaSavedata>();
            GameObject zones = Child(_root, "Zones");
            AreaManager manager = zones.AddComponent<AreaManager>();
            manager.Info = GameData.Fill(zones.AddComponent<AreaInfoByOrder>(), "zones.json");
            GameData.Set(manager.Info, "mower", EntityDatabase.instance[20]);

            GameObject marker = new GameObject("Zone progress");
            GameData.Set(zones.AddComponent<ZoneProgressAnimationControl>(), "animationPrefab", marker.AddComponent<ZoneProgressAnimation>());
            EngineLoop.MakePrefab(marker);
            EntityAreaAnimalSpawner spawner = zones.AddComponent<EntityAreaAnimalSpawner>();
            spawner.Count = 2;
            spawner.AreaAnimal = EntityDatabase.instance[21];

            using (JsonDocument doc = JsonDocument.Parse(GameData.Read("zones.json")))
            {
                List<JsonElement> list = new List<JsonElement>(doc.RootElement.GetProperty("Areas").EnumerateArray());
                foreach (JsonElement element in list)
                {
                    Area area = Child(zones, "Area " + manager.Areas.Count).AddComponent<Area>();
                    JsonUtility.FromJsonOverwrite(element.GetRawText(), area);
                    area.transform.position = JsonUtility.FromJson<Vector3>(element.GetProperty("Position").GetRawText());
                    area.gameObject.layer = LayersManager.areaLayer;
                    area.gameObject.AddComponent<BoxCollider>().size = area.Size;
                    manager.Areas.Add(area);
                    if (area.UnlockedByDefault) continue;
                    AreaBorder border = Child(area.gameObject, "Border").AddComponent<AreaBorder>();
                    border.Mode = AreaBorder.ShowMode.ShowWhenOpenable;
                    border.Dependencies = new[] { area };
                }
                for (int i = 0; i < list.Count; i++)
                {
                    manager.Areas[i].Neighbours.Clear();
                    foreach (JsonElement n in list[i].GetProperty("Neighbours").EnumerateArray()) manager.Areas[i].Neighbours.Add(manager.Areas[n.GetInt32()]);
                }
            }

            GameObject thicket = new GameObject("Thicket view");
            thicket.AddComponent<AreaShadow>().Targets = new[] { thicket.AddComponent<SpriteRenderer>() };
            EntityDatabase.instance[22].View = EngineLoop.MakePrefab(thicket);
            _player.GetComponent<PlayerEntities>().Defaults.Add(new EntityDefaults { ID = 20, Data = 22, Position = new Vector3(18, 0, 3) });
        }
    }
}
