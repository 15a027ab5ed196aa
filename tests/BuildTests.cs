/*
 * Drives the construction flow through the game's own buttons: Buy opens the shop and taps an
 * entity's cell, and the tests then check builders, coins, open windows and quests. Buy reads the
 * shared static scene, so every test assigns it from Game.NewStart or Game.Restart before its
 * first Buy. A handler on a static event is removed in finally, so later tests never receive it.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BuildTests
    {
        /// <summary>
        /// Shared with Buy, which looks in it for the shop button; it holds whichever scene the
        /// latest test started.
        /// </summary>
        static GameObject scene;

        /// <summary>Opens the shop with its button and taps the cell of the entity.</summary>
        static void Buy(int _id)
        {
            scene.GetComponentInChildren<ShopButton>(true).Button.onClick.Invoke();
            ShopWindow shop = GUIManager.Instance.GetWindow<ShopWindow>();
            // Single throws unless exactly one cell shows that entity, so a missing or doubled
            // shop entry fails the test here.
            shop.GetComponentsInChildren<ItemPrefab>().Single(_cell => _cell.Entry == EntityDatabase.instance[_id]).GetComponent<Button>().onClick.Invoke();
        }

        [Fact]
        public void TheShopFromItsButtonBuysConstructions_WithinTheMaximumAndWithTheAnimalsPen()
        {
            scene = Game.NewStart();
            Player player = Player.Current;
            var confirmed = new List<string>();
            System.Action<EntityBuilder, bool> confirm = (_builder, _b) => confirmed.Add(_builder.Entity.name);
            EntityBuilder.OnGlobalConfirm += confirm;
            try
            {
                int coins = player.Items.ItemCount(1);
                Buy(1);
                Buy(10);
                Assert.Equal(new[] { "Cottage", "House" }, confirmed);
                // 300 is the combined price of the cottage and the house; the refused purchases
                // below must leave this total untouched.
                Assert.Equal(coins - 300, player.Items.ItemCount(1));
                Assert.Equal(2, player.Entities.GetEntities<EntityBuilder>().Count);
                Assert.False(GUIManager.Instance.GetWindow<ShopWindow>().IsOpened);

                Buy(1);
                // One purchase already puts entity 1 at its limit; Buyable returns a number, which
                // is cast to the enum for the comparison.
                Assert.Equal(EntityData.CanBuyResult.FailMaximum, (EntityData.CanBuyResult)EntityDatabase.instance[1].Buyable());
                // The level is raised before buying entity 14, so that its refusal comes from the
                // missing pen, entity 13.
                player.level = 2;
                Buy(14);
                Assert.Equal(EntityData.CanBuyResult.FailNeedParent, (EntityData.CanBuyResult)EntityDatabase.instance[14].Buyable());
                Assert.Equal(2, confirmed.Count);
                Assert.Equal(coins - 300, player.Items.ItemCount(1));

                // Too few coins for the bakery: the bank opens.
                Buy(12);
                Assert.True(GUIManager.Instance.GetWindow<UIBank>().IsOpened);
                Assert.Equal(2, confirmed.Count);
            }
            finally
            {
                EntityBuilder.OnGlobalConfirm -= confirm;
            }
        }

        [Fact]
        public void AConstructionIsAJobThatOutlivesARestart_AndABuildQuestSpeedsItUp()
        {
            scene = Game.NewStart();
            Buy(10);
            // Twenty seconds of the build pass before the save, so the restart has to bring back a
            // job that is partly run.
            EngineLoop.Run(20f);
            Player.Current.Save(true, false);

            scene = Game.Restart();
            Player player = Player.Current;
            EntityData house = EntityDatabase.instance[10];
            EntityBuilder builder = player.Entities.GetEntities<EntityBuilder>(house).Single();
            // The job, and the time it has left, came back from the save.
            Assert.InRange(builder.jobs.GetCurrentJob().Timer, 38, 41);
            int coins = player.Items.ItemCount(1);
            // 42 seconds outlast the remaining timer, so the builder is replaced by a second
            // house; the same run also adds 20 coins.
            EngineLoop.Run(42f);
            Assert.Empty(player.Entities.GetEntities<EntityBuilder>());
            Assert.Equal(2, player.Entities.GetEntities<EntityHouse>(house).Count);
            Assert.Equal(coins + 20, player.Items.ItemCount(1));

            player.Quests.Begin(QuestDatabase.Instance[2]);
            // Takes the active stage of the first current order of the quest at index 1 and sets
            // its build logic to speed up on its own.
            QuestActions stage = player.Quests.AllQuests[1].GetCurrents()[0].Active;
            ((QuestLogicBuild)stage.Stages[0]).AutomaticSpeedUp = true;
            Buy(1);
            // No time has passed, yet no builder remains: the construction finished during the
            // purchase, which also completed the quest.
            Assert.Empty(player.Entities.GetEntities<EntityBuilder>());
            Assert.Equal(2, player.Entities.GetEntities(EntityDatabase.instance[1]).Count);
            Assert.True(player.Quests.IsComplete(QuestDatabase.Instance[2]));
        }

        [Fact]
        public void ShopHint_LinksThePenToItsAnimal_AndAnAnimalWithoutAPenToThePen()
        {
            scene = Game.NewStart();
            ShopHint hint = scene.GetComponentInChildren<ShopHint>(true);
            hint.Init(EntityDatabase.instance[13]);
            hint.transform.Find("Show related").GetComponent<Button>().onClick.Invoke();
            EngineLoop.Run(1f);
            Assert.Same(EntityDatabase.instance[14], GUIManager.Instance.GetWindow<ShopWindow>().Selected);

            hint.Init(EntityDatabase.instance[14]);
            Assert.Equal("hint_yard".Localize(), hint.transform.Find("Description").GetComponent<Text>().text);
            EntityBase.Create(EntityDatabase.instance[13], new Vector3(8, 0, 8));
            // Once a pen stands on the map, the animal can be bought; CanBuy is given null here.
            Assert.Equal(EntityData.CanBuyResult.Ok, (EntityData.CanBuyResult)EntityDatabase.instance[14].CanBuy(null));
        }
    }
}
