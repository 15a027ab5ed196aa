/*
 * Checks obstacles that cost a tool per tap: a tap with the required item spends one and takes a
 * life, a touched obstacle enters the save with only its id and lives, and the last life pays its
 * drop and removes it for good. Saved saves the player and reads the entity list back from
 * PlayerPrefs; Premade finds the obstacle that a new game places.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ObstacleTests
    {
        /// <summary>
        /// Item ids of the tools; the obstacle ids 30 and 31 are looked up in EntityDatabase, a
        /// separate list.
        /// </summary>
        private const int Axe = 30, Shovel = 31;

        private static T Premade<T>(int _data) where T : EntityBase
        {
            // A missing entity comes back as null through the cast, which the tests use to check
            // that an obstacle is gone.
            return (T)Player.Current.Entities.GetEntity(EntityDatabase.instance[_data]);
        }

        private static void Tap(EntityBase _entity)
        {
            _entity.GetComponent<MapObject>().OnTap();
            // One second of the loop lets the tap take effect before the asserts.
            EngineLoop.Run(1f);
        }

        private static JsonObject Saved(int _id)
        {
            Player.Current.Save(true, false);
            JsonArray list = (JsonArray)JsonObject.FromJson(PlayerPrefs.GetString("ent"))["e"];
            // Null when no saved entity has that eId.
            return list.OfType<JsonObject>().FirstOrDefault(e => JSONHelper.Get(e, "eId", -1) == _id);
        }

        [Fact]
        public void GarbageTakesALifePerItemSavesOnceTouchedAndPaysItsDropAtTheEnd()
        {
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            EntityGarbage garbage = Premade<EntityGarbage>(30);
            // An obstacle that was never touched is not written to the save at all.
            Assert.Null(Saved(30));

            items.AddItem(Axe, 2, null, StatisticTag.NONE);
            Tap(garbage);
            Assert.Equal(1, garbage.Lives);
            Assert.Equal(1, items.ItemCount(Axe));
            JsonObject saved = Saved(30);
            Assert.Equal(new[] { "eId", "lv" }, saved.Keys.OrderBy(k => k).ToArray());
            Assert.Equal(1, JSONHelper.Get(saved, "lv", 0));

            Game.Restart();
            garbage = Premade<EntityGarbage>(30);
            // The lives come back from the save rather than as the starting 2.
            Assert.Equal(1, garbage.Lives);
            int coins = Player.Current.Items.ItemCount(1);
            EntityCollectable collected = null;
            System.Action<EntityCollectable> onCollected = _e => collected = _e;
            EntityCollectable.OnCollected += onCollected;
            try
            {
                Tap(garbage);
            }
            finally
            {
                EntityCollectable.OnCollected -= onCollected;
            }
            Assert.Same(garbage, collected);
            // The last life pays 25 coins and raises OnCollected with the obstacle itself.
            Assert.Equal(coins + 25, Player.Current.Items.ItemCount(1));
            Assert.Null(Premade<EntityGarbage>(30));
            Player.Current.Save(true, false);
            Game.Restart();
            Assert.Null(Premade<EntityGarbage>(30));
        }

        [Fact]
        public void ATapWithoutTheRequiredItemTakesNothing()
        {
            Game.NewStart();
            EntityGarbage garbage = Premade<EntityGarbage>(30);
            Tap(garbage);
            Assert.Equal(2, garbage.Lives);
            Assert.Null(Saved(30));
        }

        [Fact]
        public void ComplexObstacleGoesStageByStageWithTheItemOfEachStage()
        {
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            EntityComplexCollectable stump = Premade<EntityComplexCollectable>(31);
            ModeSwitcher stages = stump.GetViewComponentInChildren<ModeSwitcher>();
            Assert.Equal(2, stump.LivesMax);
            Assert.Equal(0, stages.Mode);
            Assert.Equal(Axe, stump.ItemRequired.id);

            items.AddItem(Axe, 2, null, StatisticTag.NONE);
            Tap(stump);
            Assert.Equal(1, stump.Lives);
            Assert.Equal(1, stages.Mode);
            Assert.Equal(Shovel, stump.ItemRequired.id);

            int gems = items.ItemCount(2);
            items.AddItem(Shovel, 1, null, StatisticTag.NONE);
            Tap(stump);
            // The second stage needs only the shovel, so one axe is left over.
            Assert.Equal(1, items.ItemCount(Axe));
            Assert.Equal(0, items.ItemCount(Shovel));
            Assert.Equal(gems + 1, items.ItemCount(2));
            Assert.Null(Premade<EntityComplexCollectable>(31));
        }

        [Fact]
        public void VersionUpdatePutsPremadeObstaclesBackAndLeavesBuiltOnes()
        {
            Game.NewStart();
            Premade<EntityComplexCollectable>(31).ViewObjectPosition = new Vector3(2, 0, 2);
            EntityBase built = EntityBase.Create(EntityDatabase.instance[30], new Vector3(5, 0, 5));
            Player.Current.Save(true, false);

            Game.Restart();
            Assert.Equal(new Vector3(2, 0, 2), Premade<EntityComplexCollectable>(31).ViewObjectPosition);

            // A new version number makes the restart put premade obstacles back at their default
            // place, here (-6, 0, 8), while one made by EntityBase.Create keeps its saved
            // position.
            Application.version = "1.1.0";
            Game.Restart();
            Assert.Equal(new Vector3(-6, 0, 8), Premade<EntityComplexCollectable>(31).ViewObjectPosition);
            Assert.Equal(new Vector3(5, 0, 5), Player.Current.Entities.GetEntities(EntityCategory.Garbage).Find(e => e.ID == built.ID).ViewObjectPosition);
        }
    }
}
