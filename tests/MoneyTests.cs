/*
 * Plays the game's paid features end to end on a started game: store purchases, the subscription
 * booster, the daily bonus, timed offers, the lootbox and the cross-promotion icon. Store results
 * are set beforehand through StandInStore, whose purchase state is cleared at the start of each
 * test. The game's own buttons or IAPWrapper.Purchase then run the purchase. Time is moved on with
 * EngineLoop, most long jumps being followed by a short frame before checking, and windows that
 * open on their own are closed by RunClosing. Saved state is read and edited as JSON in
 * PlayerPrefs to check persistence and to set back timers before a restart.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using Mimenia.SDK.VIPBonus;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class MoneyTests
    {
        /// <summary>
        /// Item ids: coins are 1, gems are 2 and the watering can is 50.
        /// </summary>
        private const int Coins = 1, Gems = 2, WateringCan = 50;

        private static GameObject Start()
        {
            // Purchase state is cleared before the new game starts, so a purchase set by an
            // earlier test cannot be granted here.
            StandInStore.ClearPurchasesForTest();
            return Game.NewStart();
        }

        private static string Sku(string _tag)
        {
            // Maps a bundle tag to the product id the store uses.
            return BankBundles.getByTag(_tag).ShopTag;
        }

        /// <summary>A test's own call makes the store pay, then the game buys through its own path.</summary>
        private static void PaidPurchase(string _tag)
        {
            StandInStore.SetPurchaseForTest(Sku(_tag));
            IAPWrapper.Purchase(Sku(_tag));
        }

        private static T Premade<T>(int _data) where T : EntityBase
        {
            // Looks up the entity built from the database entry with that id; the cast throws if
            // it is of another type.
            return (T)Player.Current.Entities.GetEntity(EntityDatabase.instance[_data]);
        }

        private static T Window<T>() where T : WindowBase
        {
            return GUIElement<WindowBase>.GetElement<T>();
        }

        /// <summary>The status of the first purchase, once the check (answered on another thread, went on in the frame loop) has set it.</summary>
        private static int PurchaseStatus(PlayerValue.PurchaseStatus _awaited)
        {
            // Polls up to 200 times, sleeping 5 ms and running a 10 ms frame between tries, and
            // returns the last status read; -1 means the first entry had no "st" value. Callers
            // assert on the result, so a timeout shows up as the last status seen.
            int status = -1;
            for (int i = 0; i < 200 && status != (int)_awaited; i++)
            {
                JsonArray list = (JsonArray)Player.Current.LifeTimeValue.Serialize()["iaps"];
                status = JSONHelper.Get((JsonObject)list[0], "st", -1);
                if (status != (int)_awaited)
                {
                    System.Threading.Thread.Sleep(5);
                    EngineLoop.RunFrame(0.01f);
                }
            }
            return status;
        }

        /// <summary>Runs the game, closing the windows that open by themselves (the daily reward, the vote).</summary>
        private static void RunClosing(float _seconds, Func<bool> _until)
        {
            // Steps one second at a time in frames of 0.25 s and stops early once _until holds.
            // Windows are closed only while it does not hold, so a window being waited for stays
            // open.
            for (float t = 0; t < _seconds && !_until(); t += 1f)
            {
                EngineLoop.Run(1f, 0.25f);
                if (!_until()) GUIManager.Instance.CloseAllWindows(true);
            }
        }

        [Fact]
        public void BuyingABundleGivesItsItemsOnlyWhenPaidAndTheReceiptCheckRefusesIt()
        {
            Start();
            PlayerItems items = Player.Current.Items;
            int gems = items.ItemCount(Gems), coins = items.ItemCount(Coins);

            // Without a purchase set in the store, the same call grants nothing and counts no buy.
            IAPWrapper.Purchase(Sku("gems_small"));
            EngineLoop.Run(2f);
            Assert.Equal(gems, items.ItemCount(Gems));
            Assert.Equal(0, BankBundles.BuyCount);

            // The small gem bundle gives 11 gems and 100 coins and adds 5 to the buy sum.
            PaidPurchase("gems_small");
            Assert.Equal(gems + 11, items.ItemCount(Gems));
            Assert.Equal(coins + 100, items.ItemCount(Coins));
            Assert.Equal(1, BankBundles.BuyCount);
            Assert.Equal(5, BankBundles.BuySum);
            Assert.Equal((int)PlayerValue.PurchaseStatus.Pending, PurchaseStatus(PlayerValue.PurchaseStatus.Pending));

            // Two more seconds move the pending check to ReEval. A save with the network reachable
            // runs the check again, and it comes back NotValid.
            EngineLoop.Run(2f);
            Assert.Equal((int)PlayerValue.PurchaseStatus.ReEval, PurchaseStatus(PlayerValue.PurchaseStatus.ReEval));
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            try
            {
                Player.Current.Save(true, false);
                Assert.Equal((int)PlayerValue.PurchaseStatus.NotValid, PurchaseStatus(PlayerValue.PurchaseStatus.NotValid));
            }
            finally
            {
                // Reachability is put back in finally so other tests keep running offline.
                Application.internetReachability = NetworkReachability.NotReachable;
            }
            // A refused receipt takes the purchase back out of the lifetime value and clears the
            // paying flag.
            Assert.Equal(0f, Player.Current.LifeTimeValue.CrudeLTV);
            Assert.False(Player.Current.LifeTimeValue.isPaying);
        }

        [Fact]
        public void TheSubscriptionBoosterRefillsItsItemCatchesUpAfterARestartAndStopsWhenTheStoreEndsIt()
        {
            Start();
            PlayerItems items = Player.Current.Items;
            PaidPurchase("subscription");
            Assert.Equal(1, VIP.BoosterGetLevel(VIP.BoosterType.Subscribtion));
            BonusItem bonus = VIP.GetBonusInfo<BonusItem>(VIP.BoosterType.Subscribtion);
            Assert.True(bonus.IsActive);
            Assert.Equal(3, items.ItemCount(WateringCan));
            // The left time starts at the store's period, allowing up to 5 seconds spent getting
            // here.
            Assert.InRange(VIP.GetLeftTime(VIP.BoosterType.Subscribtion), StandInStore.SubscriptionPeriod - 5, StandInStore.SubscriptionPeriod);

            items.RemoveItem(WateringCan, 2, null, StatisticTag.NONE);
            // One frame of 3601 seconds, past the hour-long cooldown, refills one can, so 1
            // becomes 2.
            EngineLoop.RunFrame(3601f);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(2, items.ItemCount(WateringCan));

            // Time goes by while the game is closed: the saved timer is put back by that much.
            void RestartAfter(long _seconds)
            {
                Player.Current.Save(true, false);
                JsonObject saved = JsonObject.FromJson(PlayerPrefs.GetString(PlayerData.NameShort));
                // The path bstr, bd[0], d, t leads to the saved timer of the first booster. Moving
                // t back by _seconds makes the restarted game count that time as passed.
                JsonObject timer = (JsonObject)((JsonObject)((JsonArray)((JsonObject)saved["bstr"])["bd"])[0])["d"];
                timer["t"] = Clocks.time - _seconds;
                PlayerPrefs.SetString(PlayerData.NameShort, saved.ToJson());
                Game.Restart();
            }
            items.RemoveItem(WateringCan, 1, null, StatisticTag.NONE);
            // Two hours offline at 2 cans would be worth two refills, yet the count stops at 3,
            // and the booster keeps level 1.
            RestartAfter(2 * 3600);
            Assert.Equal(3, Player.Current.Items.ItemCount(WateringCan));
            Assert.Equal(1, VIP.BoosterGetLevel(VIP.BoosterType.Subscribtion));

            // The timer ran out half a cooldown ago: one can, and the next one half a cooldown after the restart.
            Player.Current.Items.RemoveItem(WateringCan, 3, null, StatisticTag.NONE);
            RestartAfter(1800);
            Assert.Equal(1, Player.Current.Items.ItemCount(WateringCan));
            EngineLoop.RunFrame(1801f);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(2, Player.Current.Items.ItemCount(WateringCan));

            // A frame as long as the whole period ends the subscription and drops the booster to
            // level 0.
            EngineLoop.RunFrame(StandInStore.SubscriptionPeriod);
            EngineLoop.RunFrame(0.1f);
            Assert.Equal(0, VIP.BoosterGetLevel(VIP.BoosterType.Subscribtion));
            Assert.False(VIP.GetBonusInfo<BonusItem>(VIP.BoosterType.Subscribtion).IsActive);
        }

        [Fact]
        public void TheRavenOpensTheSubscriptionFromItsLevelAndTheDailyBonusOnceSubscribed()
        {
            Start();
            EntitySubscribtion raven = Premade<EntitySubscribtion>(50);
            UISubscribe subscribe = Window<UISubscribe>();
            MapObject map = raven.GetComponent<MapObject>();
            // At the starting level a tap does not open the subscription; at level 2 it opens it
            // in mode 2.
            map.OnTap();
            Assert.False(subscribe.IsOpened);

            Player.Current.level = 2;
            map.OnTap();
            Assert.True(subscribe.IsOpened);
            ModeSwitcher modes = subscribe.GetComponentInChildren<ModeSwitcher>();
            Assert.Equal(2, modes.Mode);
            // Pressed with no purchase set, the button leaves the booster locked.
            Button(subscribe, "Subscribe").onClick.Invoke();
            Assert.False(VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion));

            StandInStore.SetPurchaseForTest(Sku("subscription"));
            Button(subscribe, "Subscribe").onClick.Invoke();
            Assert.True(VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion));
            subscribe.Close();
            // Once subscribed, the window reopens in mode 0.
            Assert.True(subscribe.Open());
            Assert.Equal(0, modes.Mode);
            subscribe.Close();

            GUIManager.Instance.CloseAllWindows(true);
            // With the booster on, the same tap opens the daily bonus instead.
            map.OnTap();
            Assert.True(Window<UIDailyBonus>().IsOpened);

            // When the renewal payment fails, the booster goes off at the end of its period and the window shows "over".
            GUIManager.Instance.CloseAllWindows(true);
            StandInStore.SetRenewalFailedForTest(Sku("subscription"));
            try
            {
                // One frame past the period, then a second of short frames, let the failed renewal
                // end the booster and open the window by itself.
                EngineLoop.RunFrame(StandInStore.SubscriptionPeriod + 1f);
                EngineLoop.Run(1f, 0.25f);
                Assert.False(VIP.BoosterIsUnlocked(VIP.BoosterType.Subscribtion));
                Assert.True(subscribe.IsOpened);
                Assert.True(VIP.Instance.UnsufficientFunds);
                Assert.Equal("over", modes.transform.GetChild(modes.Mode).name);
            }
            finally
            {
                // Cleared in finally so the failed renewal does not carry into other tests.
                StandInStore.ClearPurchasesForTest();
            }
        }

        private static UnityEngine.UI.Button Button(Component _window, string _name)
        {
            return _window.transform.Find(_name).GetComponent<UnityEngine.UI.Button>();
        }

        [Fact]
        public void TheDailyBonusRefusesALockedEntityShowsTheDaysAndCollectsOnceADayOnClose()
        {
            Start();
            UIDailyBonus window = Window<UIDailyBonus>();
            GUIManager.Instance.CloseAllWindows(true);
            // Open returns false for null and for an entity the window refuses, such as entity 50.
            Assert.False(window.Open((EntityBase)null));
            Assert.False(window.Open(Premade<EntitySubscribtion>(50)));

            EntityDailyDefault statue = Premade<EntityDailyDefault>(51);
            int coins = Player.Current.Items.ItemCount(Coins);
            Assert.True(window.Open(statue));
            EngineLoop.Run(1f);
            Transform days = window.transform.Find("Days");
            // The window lists 3 days, and the first has no tick before anything is collected.
            Assert.Equal(3, days.childCount);
            Assert.False(days.GetChild(0).Find("Tick").GetComponent<UnityEngine.UI.Image>().enabled);
            // Closing pays the 100-coin reward and marks the statue collected. A second open on
            // the same day shows the tick, and closing it pays nothing more.
            window.Close();
            Assert.Equal(coins + 100, Player.Current.Items.ItemCount(Coins));
            Assert.True(statue.IsCollected);

            GUIManager.Instance.CloseAllWindows(true);
            Assert.True(window.Open(statue));
            EngineLoop.Run(1f);
            Assert.True(days.GetChild(0).Find("Tick").GetComponent<UnityEngine.UI.Image>().enabled);
            window.Close();
            Assert.Equal(coins + 100, Player.Current.Items.ItemCount(Coins));
        }

        [Fact]
        public void AnOfferShowsWithItsCountdownEndsAtItsTimeOrOnPurchaseAndIsNotOfferedPastItsBuyLimit()
        {
            GameObject scene = Start();
            GameObject button = scene.transform.Find("GUI/Canvas/UISpecialOfferButton").gameObject;
            // The offer starts within 30 seconds and ends about an hour from now.
            RunClosing(30f, () => SpecialOffers.IsActive);
            Assert.Equal("offer_gems", SpecialOffers.Offer.MainTag);
            Assert.InRange(SpecialOffers.Timeout - Clocks.time, 3590, 3600);
            Assert.True(button.activeSelf);
            Assert.True(Window<UISuperOfferInterface>().IsOpened);
            Assert.Equal(50, SpecialOffers.Offer.SaleAmount);

            long end = SpecialOffers.Timeout;
            EngineLoop.RunFrame(3601f);
            EngineLoop.RunFrame(0.1f);
            Assert.False(SpecialOffers.IsActive);
            // Ending at its time pushes Timeout a day, 86400 seconds, past the old end.
            Assert.Equal(end + 86400, SpecialOffers.Timeout);
            Assert.False(button.activeSelf);

            EngineLoop.RunFrame(86400f);
            RunClosing(30f, () => SpecialOffers.IsActive);
            Assert.True(SpecialOffers.IsActive);
            int gems = Player.Current.Items.ItemCount(Gems);
            // Buying gives 27 gems, ends the offer and closes its window; the saved "offers"
            // object keeps the same Timeout.
            StandInStore.SetPurchaseForTest(Sku("offer_gems"));
            Button(Window<UISuperOfferInterface>(), "Buy").onClick.Invoke();
            Assert.Equal(gems + 27, Player.Current.Items.ItemCount(Gems));
            Assert.False(SpecialOffers.IsActive);
            Assert.False(Window<UISuperOfferInterface>().IsOpened);
            Player.Current.Save(true, false);
            JsonObject saved = (JsonObject)JsonObject.FromJson(PlayerPrefs.GetString(PlayerData.NameShort))["offers"];
            Assert.Equal(SpecialOffers.Timeout, JSONHelper.Get(saved, "t", -1L));

            EngineLoop.Run(2f);
            // A day later the bought offer does not come back within 30 seconds.
            EngineLoop.RunFrame(86400f);
            RunClosing(30f, () => SpecialOffers.IsActive);
            Assert.False(SpecialOffers.IsActive);
        }

        [Fact]
        public void TheOfferButtonReopensTheClosedOfferWindow()
        {
            GameObject scene = Start();
            RunClosing(30f, () => SpecialOffers.IsActive);
            UISuperOfferInterface window = Window<UISuperOfferInterface>();
            Button(window, "Close").onClick.Invoke();
            Assert.False(window.IsOpened);

            Button(scene.transform.Find("GUI/Canvas"), "UISpecialOfferButton").onClick.Invoke();
            Assert.True(window.IsOpened);
        }

        [Fact]
        public void TheLootboxShowsItsBundlesOneByOneAndCollectsEachOnce()
        {
            Start();
            GUIManager.Instance.CloseAllWindows(true);
            int first = 0, second = 0;
            // Both Show calls feed one lootbox window; the rare bundle is shown first.
            UILootbox.Show(new[] { new Item(Coins, 5) }, UILootbox.BoxLevel.Rare, false, false, () => first++);
            UILootbox.Show(new[] { new Item(Gems, 1), new Item(3, 2) }, UILootbox.BoxLevel.Normal, false, false, () => second++);
            UILootbox box = Window<UILootbox>();
            EngineLoop.Run(0.5f);
            Assert.True(box.IsOpened);
            Assert.True(box.transform.Find("Rare").gameObject.activeSelf);

            // Two GoNext steps of half a second each go through the first bundle and run its
            // callback once, then show the normal bundle.
            box.GoNext();
            EngineLoop.Run(0.5f);
            box.GoNext();
            EngineLoop.Run(0.5f);
            Assert.Equal(1, first);
            Assert.True(box.IsOpened);
            Assert.True(box.transform.Find("Normal").gameObject.activeSelf);

            // Calling Close twice still runs each callback only once.
            box.Close();
            box.Close();
            Assert.Equal(1, first);
            Assert.Equal(1, second);
        }

        [Fact]
        public void TheCrossPromotionIconPopsInOnItsTimerAndATapOpensTheBannerWindow()
        {
            GameObject scene = Start();
            BannerRouterButton icon = scene.transform.Find("GUI/Canvas/Cross promotion icon").GetComponent<BannerRouterButton>();
            Assert.False(icon.gameObject.activeSelf);
            // The icon shows within 17 seconds. A click with a null event still opens the banner
            // window, and 12 seconds later the icon is hidden again.
            RunClosing(17f, () => icon.gameObject.activeSelf);
            Assert.True(icon.gameObject.activeSelf);

            icon.OnPointerClick(null);
            Assert.True(Window<BannerRouterWindow>().IsOpened);
            EngineLoop.Run(12f, 0.25f);
            Assert.False(icon.gameObject.activeSelf);
        }
    }
}
