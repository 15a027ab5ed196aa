/*
 * Tests buying an area through the area manager: a fresh game is started, the first area's price,
 * reward and timer are checked, the area is bought, the engine loop is advanced, and the game is
 * saved and restarted to check that a pending unlock resumes, finishes and persists. The second
 * test checks that a purchase fails without enough coins or before the first area is bought,
 * leaving the balance and in-progress list unchanged.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ZoneTests
    {
        /// <summary>
        /// Reads the current player's count of item 1 on every access, so reads taken before and
        /// after Unlock show what a purchase cost.
        /// </summary>
        private static int Coins
        {
            get { return Player.Current.Items.ItemCount(1); }
        }

        [Fact]
        public void NextZoneIsBoughtOpensAfterItsTimerAndStaysOpenAfterRestart()
        {
            Game.NewStart();
            AreaInfoController info = AreaManager.instance.Info;
            Area meadow = AreaManager.instance[1];
            // The first area starts at price 100, reward 10 and a 60-second timer, and has no
            // unlockable yet.
            Assert.Equal(100, (int)info.GetAreaPrice(meadow, meadow.Price)[0].Count);
            Assert.Equal(10, (int)info.GetAreaReward(meadow, meadow.Reward)[0].Count);
            Assert.Equal(60, info.GetAreaUnlockTime(meadow, meadow.UnlockTime));
            Assert.Null(info.GetAreaUnlockable(meadow));
            GameObject border = meadow.GetComponentInChildren<AreaBorder>(true).gameObject;
            SpriteRenderer thicket = Player.Current.Entities.GetEntity(EntityDatabase.instance[22]).GetViewComponent<SpriteRenderer>();
            Assert.True(border.activeSelf);
            Assert.NotEqual(Color.white, thicket.color);
            // An empty slot among the border's zones is passed over.
            border.GetComponent<AreaBorder>().Dependencies = new[] { meadow, null };
            int coins = Coins;

            Assert.True(meadow.Unlock());
            Assert.Equal(coins - 100, Coins);
            Assert.Equal(10, (int)Player.Current.Items.Experience.Count);
            Assert.NotNull(Player.Current.Entities.GetEntity<EntityMower>());
            Assert.False(border.activeSelf);
            Area field = AreaManager.instance[2];
            Assert.Equal(300, (int)info.GetAreaPrice(field, field.Price)[0].Count);
            Assert.NotNull(info.GetAreaUnlockable(field));
            // Runs 30 seconds in 1-second steps, half of the 60-second timer, then saves so the
            // restart begins with the unlock still pending.
            EngineLoop.Run(30f, 1f);
            Player.Current.Save(true, false);

            Game.Restart();
            meadow = AreaManager.instance[1];
            Assert.False(meadow.Unlocked);
            Assert.Single(AreaManager.instance.AreasInProgress);
            Assert.Single(Object.FindObjectsOfType<ZoneProgressAnimation>());
            // The 31 seconds cover the remaining 30 of the timer, so the unlock completes and its
            // progress animation is removed.
            EngineLoop.Run(31f, 1f);
            Assert.True(meadow.Unlocked);
            Assert.Empty(Object.FindObjectsOfType<ZoneProgressAnimation>());
            Assert.Equal(Color.white, Player.Current.Entities.GetEntity(EntityDatabase.instance[22]).GetViewComponent<SpriteRenderer>().color);
            Assert.True(AreaManager.instance[2].GetComponentInChildren<AreaBorder>(true).gameObject.activeSelf);
            Player.Current.Save(true, false);

            // A second restart checks that the finished unlock and entity 22's white colour were
            // saved.
            Game.Restart();
            Assert.True(AreaManager.instance[1].Unlocked);
            Assert.Equal(Color.white, Player.Current.Entities.GetEntity(EntityDatabase.instance[22]).GetViewComponent<SpriteRenderer>().color);
            // The field is next now, but it lacks the population it needs.
            coins = Coins;
            Assert.False(AreaManager.instance[2].Unlock());
            Assert.Equal(coins, Coins);
        }

        [Fact]
        public void ZoneIsNotBoughtWithoutMoneyOrNextToLockedZones()
        {
            Game.NewStart();
            Area meadow = AreaManager.instance[1];
            Area field = AreaManager.instance[2];
            PlayerItems items = Player.Current.Items;
            Assert.False(field.Unlock());
            // Leaves 99 coins, one below the price of 100, so Unlock must fail without charging
            // anything.
            items.RemoveItem(1, Coins - 99, null, StatisticTag.NONE);
            Assert.False(meadow.Unlock());
            Assert.Equal(99, Coins);
            Assert.Empty(AreaManager.instance.AreasInProgress);
        }
    }
}
