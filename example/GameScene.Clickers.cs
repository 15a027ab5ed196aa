using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Saves.DataObjects;
using PathologicalGames;
using UnityEngine;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The clickers of src/Data/clickers.json: the manager on the player, the "clickers" pool of a coin (the default
        /// object), an icon and a wandering animal, the "particles" pool of the puff, one zone spawning groups 1 and 2
        /// over the unlocked zones, a money tree (entity clicker of group 3) on the map and its buyable-clicker area.
        /// </summary>
        static partial void AddClickers(GameObject _root, GameObject _player)
        {
            // The indexes used below (temps 0 and 1, groups 0) come from clickers.json; each list
            // there must be long enough or the lookup throws.
            ClickerManager manager = GameData.Fill(_player.AddComponent<ClickerManager>(), "clickers.json");
            ClickerObject coin = Clicker<ClickerObject>("Coin");
            ClickerObjectIcon icon = Clicker<ClickerObjectIcon>("Star");
            GameData.Set(icon, "image", icon.gameObject.AddComponent<SpriteRenderer>());
            ClickerObjectAnimal animal = Clicker<ClickerObjectAnimal>("Hedgehog");
            Unit unit = Child(animal.gameObject, "Unit").AddComponent<Unit>();
            unit.appearanceNode = Child(unit.gameObject, "Look").transform;
            unit.appearanceNode.gameObject.AddComponent<UnitAppearance>();
            unit.appearanceNode.gameObject.AddComponent<Animator>();
            SpawnPool clickers = Child(_root, "clickersPool").AddComponent<SpawnPool>();
            foreach (ClickerObject clicker in new ClickerObject[] { coin, icon, animal })
            {
                // With preloadAmount 0 the pool makes no instances up front.
                clickers.CreatePrefabPool(new PrefabPool(MakeAsset(clicker)) { preloadAmount = 0 });
            }
            manager.DefaultObject = coin;
            manager.temps[0].Clickers[1].Object = icon;
            manager.temps[0].Clickers[1].Icon = GameData.Blank;
            manager.temps[1].Clickers[0].Object = animal;
            // Entity 80 is the money tree: the same id is its default on the map and the clicker
            // the grove sells, so the three must change together.
            manager.groups[0].Clickers[0].Object = EntityDatabase.instance[80];

            SpawnPool particles = Child(_root, "particlesPool").AddComponent<SpawnPool>();
            ParticleSystem puff = Asset<ParticleSystem>("Puff");
            particles.CreatePrefabPool(new PrefabPool(MakeAsset(puff)) { preloadAmount = 0 });

            ClickerArea area = Child(_root, "Clicker zone").AddComponent<ClickerArea>();
            GameData.Set(area, "owner", manager);
            area.Groups.Add(new ClickerArea.ClickerGroup(area, 1, null, -1, false));
            area.Groups.Add(new ClickerArea.ClickerGroup(area, 2, null, -1, false));
            Child(_root, "Map").AddComponent<MapSimple>();

            _player.GetComponent<PlayerEntities>().Defaults.Add(new EntityDefaults { ID = 80, Data = 80, Position = new Vector3(5, 0, 5) });
            GameObject buyable = Child(_root, "Buyable clickers");
            BoxCollider grove = Child(buyable, "Grove").AddComponent<BoxCollider>();
            grove.transform.position = new Vector3(5, 0, 5);
            // Centred on the tree's default spot (5, 0, 5), a 4 by 4 box spans 3 to 7 on both x
            // and z.
            grove.size = new Vector3(4, 1, 4);
            GameData.Set(buyable.AddComponent<BuyableClickersManager>(), "clickerSettings", new List<BuyableClickersManager.BuyableClickerSettings>
            {
                new BuyableClickersManager.BuyableClickerSettings { Clicker = EntityDatabase.instance[80], Areas = { grove } }
            });
        }

        /// <summary>A clicker asset with its box.</summary>
        static T Clicker<T>(string _name) where T : ClickerObject
        {
            T clicker = Asset<T>(_name);
            // The name cldr is set by name, so it must match the clicker's field exactly.
            GameData.Set(clicker, "cldr", clicker.gameObject.AddComponent<BoxCollider>());
            return clicker;
        }
    }
}
