using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Saves.DataObjects;
using UnityEngine;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The premade obstacles of src/Data/entities.obstacles.json on the player's map (a garbage pile and a stump
        /// whose view shows one model per stage), and the version update that puts the premade obstacles back in place.
        /// </summary>
        static partial void AddObstacles(GameObject _root, GameObject _player)
        {
            GameObject stump = new GameObject("Stump view");
            stump.AddComponent<ModeSwitcher>();
            foreach (string stage in new[] { "stump", "roots", "hole" })
            {
                Child(stump, stage);
            }
            EntityDatabase.instance[31].View = EngineLoop.MakePrefab(stump);

            PlayerEntities entities = _player.GetComponent<PlayerEntities>();
            entities.Defaults.Add(new EntityDefaults { ID = 30, Data = 30, Position = new Vector3(-4, 0, 6) });
            entities.Defaults.Add(new EntityDefaults { ID = 31, Data = 31, Position = new Vector3(-6, 0, 8) });

            VCResetEntities reset = Child(_root, "Version updates").AddComponent<VCResetEntities>();
            reset.Packs = new[] { new VCResetEntities.VersionUpdateInfo { UpdateTo = new GameVersion(1, 1), Categories = new[] { EntityCategory.Garbage } } };
        }
    }
}
