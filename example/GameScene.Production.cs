using Mimenia.SDK.Entities;
using Mimenia.SDK.Saves.DataObjects;
using UnityEngine;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The views of the production entities of src/Data/entities.production.json: a picture (HouseView) for the house,
        /// the bakery and the pen (the cow's is in GameScene.Town.cs), and for the field an EntityFarmView whose crop Animator plays the wheat's states;
        /// the house, the field and the bakery stand on the map from the start.
        /// </summary>
        static partial void AddProduction(GameObject _root, GameObject _player)
        {
            GameObject picture = new GameObject("Picture view");
            picture.AddComponent<EntityView>();
            GameData.Set(picture.AddComponent<HouseView>(), "TargetImage", Child(picture, "Image").AddComponent<SpriteRenderer>());
            EngineLoop.MakePrefab(picture);
            foreach (int id in new[] { 10, 12, 13 }) EntityDatabase.instance[id].View = picture;

            GameObject field = new GameObject("Field view");
            field.AddComponent<EntityView>();
            EntityFarmView farm = field.AddComponent<EntityFarmView>();
            farm.Anim = Child(field, "Crop").AddComponent<Animator>();
            farm.Animators = new[] { new EntityFarmView.JobAnimator { Item = 3, Controller = new RuntimeAnimatorController { name = "Wheat" } } };
            EntityDatabase.instance[11].View = EngineLoop.MakePrefab(field);

            PlayerEntities entities = _player.GetComponent<PlayerEntities>();
            entities.Defaults.Add(new EntityDefaults { ID = 10, Data = 10, Position = new Vector3(-4, 0, 4) });
            entities.Defaults.Add(new EntityDefaults { ID = 11, Data = 11, Position = new Vector3(-4, 0, -4) });
            entities.Defaults.Add(new EntityDefaults { ID = 12, Data = 12, Position = new Vector3(4, 0, -4) });
        }
    }
}
