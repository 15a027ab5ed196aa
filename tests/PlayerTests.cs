/*
 * Tests of the player's item store, experience and save cycle, each starting from Game.NewStart.
 * Item counts are read back through player.Items, and level-ups come from adding experience as an
 * ordinary item. Game.Restart after player.Save checks what survives a reload. Static events such
 * as ItemUpdatedEventEndGlobal and LevelUpEvent are shared across tests, so every handler added
 * here is removed in a finally block.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// Item ids as the item store takes them; experience is item 0, so it is added and counted
        /// like any other item.
        /// </summary>
        private const int Exp = 0, Coins = 1, Gems = 2, Wheat = 3, Milk = 4;

        [Fact]
        public void NewPlayerStartsAtLevelOneWithStartItems_AndResumesAfterSave()
        {
            // A fresh start gives level 1, 500 coins and 5 wheat, which later tests use as their
            // baseline.
            Game.NewStart();
            Player player = Player.Current;
            Assert.True(player.Loaded);
            Assert.Equal(1, player.level);
            Assert.Equal(500, player.Items.ItemCount(Coins));
            Assert.Equal(5, player.Items.ItemCount(Wheat));

            player.Items.AddItem(Milk, 4, null, StatisticTag.Reward);
            // 130 experience is enough to leave level 1, so the restored player is expected at
            // level 2.
            player.Items.AddItem(Exp, 130, null, StatisticTag.Reward);
            PlayerData.Set("note", "kept");
            string id = player.UserId;
            // The restart below reads back only what this save wrote: the added milk, the level,
            // the custom "note" key and the same UserId.
            player.Save(true, false);

            Game.Restart();
            Assert.Equal(2, Player.Current.level);
            Assert.Equal(4, Player.Current.Items.ItemCount(Milk));
            Assert.Equal("kept", PlayerData.Get<string>("note"));
            Assert.Equal(id, Player.Current.UserId);
        }

        [Fact]
        public void ItemsAddUpAndAShortRemovalChangesNothing()
        {
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            var changes = new List<int>();
            // Records each signed change the store reports, so a failed removal shows up here as a
            // missing entry.
            items.ItemsUpdatedEvent += (_id, _change, _tag) => changes.Add(_change);
            items.AddItem(Milk, 5, null, StatisticTag.Reward);
            items.AddItem(Milk, 3, null, StatisticTag.Reward);
            Assert.Equal(8, items.ItemCount(Milk));

            // Removing 9 of the 8 held fails and changes nothing.
            Assert.False(items.RemoveItem(Milk, 9, null, StatisticTag.NONE));
            // Each entry alone fits (5 and 4 are both at most 8), but together they ask for 9, so
            // the whole list is refused and nothing is taken.
            Assert.False(items.RemoveItems(new List<Item> { new Item(Milk, 5), new Item(Milk, 4) }, null, StatisticTag.NONE));
            Assert.Equal(8, items.ItemCount(Milk));
            Assert.True(items.RemoveItem(Milk, 8, null, StatisticTag.NONE));
            // Only the two additions and the full removal raised the event; the two refused
            // removals left no trace.
            Assert.Equal(new[] { 5, 3, -8 }, changes);
        }

        [Fact]
        public void SkipCallbackAddsSilently_AndDelayedEffectsRunWhenExecuted()
        {
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            var ended = new List<int>();
            System.Action<Player, int, int, GameObject, DisplayType, bool> onEnd = (_p, _id, _count, _o, _t, _first) => ended.Add(_count);
            PlayerItems.ItemUpdatedEventEndGlobal += onEnd;
            try
            {
                // SkipCallback adds the milk without reaching the end event, so its count of 1
                // never lands in ended.
                items.AddItem(Milk, 1, null, StatisticTag.Reward, ProcessMethod.SkipCallback);
                // Between EffectDelayBegin and EffectDelayEnd, added items collect their effects
                // in a stack instead of firing them.
                items.EffectDelayBegin();
                items.AddItem(Milk, 2, null, StatisticTag.Reward);
                PlayerItems.EffectStack stack = items.EffectDelayEnd();
                Assert.Empty(ended);
                // The stack runs after a 0.5 s delay: 0.3 s is not enough, and 0.6 s in total
                // passes it, so only the delayed addition of 2 arrives.
                items.EffectDelayExecute(stack, 0.5f);
                EngineLoop.Run(0.3f);
                Assert.Empty(ended);
                EngineLoop.Run(0.3f);
                Assert.Equal(new[] { 2 }, ended);
                // Both additions count toward the total of 1 + 2 = 3, even though neither effect
                // fired at the time it was added.
                Assert.Equal(3, items.ItemCount(Milk));
            }
            finally
            {
                PlayerItems.ItemUpdatedEventEndGlobal -= onEnd;
            }
        }

        [Fact]
        public void ExperienceBuysLevelsWithTheirRewards()
        {
            Game.NewStart();
            Player player = Player.Current;
            var levels = new List<int>();
            int levelUps = 0;
            PlayerLevelHandler onLevel = _level => levels.Add(_level);
            System.Action<Player> onLevelUp = _p => levelUps++;
            PlayerExperience.LevelUpEvent += onLevel;
            Player.OnLevelUp += onLevelUp;
            try
            {
                // One grant of 250 crosses two levels in one call, and each level fires both level
                // events and pays its reward.
                player.Items.AddItem(Exp, 250, null, StatisticTag.Reward);
            }
            finally
            {
                PlayerExperience.LevelUpEvent -= onLevel;
                Player.OnLevelUp -= onLevelUp;
            }
            Assert.Equal(3, player.level);
            // 250 experience covers two levels and leaves 30 over.
            Assert.Equal(30, (int)player.Items.Experience.Count);
            // The level 2 reward adds 100 coins and the level 3 reward adds 150 on top of the 500
            // at start.
            Assert.Equal(500 + 100 + 150, player.Items.ItemCount(Coins));
            // The gems follow the same pattern: 10 at start, then 2 at level 2 and 3 at level 3.
            Assert.Equal(10 + 2 + 3, player.Items.ItemCount(Gems));
            Assert.Equal(new[] { 2, 3 }, levels);
            Assert.Equal(2, levelUps);

            // With 30 held at level 3 this reads 120, and LevelUp still raises the level without
            // that experience being added.
            Assert.Equal(120, player.ExpNeedToLevel());
            player.LevelUp();
            Assert.Equal(4, player.level);
        }
    }
}
