/*
 * Checks the money windows as a player sees them past the intro tutorial: the bank opened from a
 * shortage dialog, the statue's daily window, the cross-promotion banner, and the newer texts with
 * the subscription hint. Each test starts a new game and presses real buttons found by child name
 * under a window, so the tests depend on those names.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MoneyWindowTests
    {
        private const int Coins = 1, Gems = 2;

        /// <summary>A player who has played the intro tutorial through.</summary>
        private static GameObject Start()
        {
            GameObject scene = Game.NewStart();
            scene.GetComponentInChildren<Tutorial>().Stop();
            return scene;
        }

        private static Button Button(Component _parent, string _name)
        {
            return _parent.transform.Find(_name).GetComponent<Button>();
        }

        [Fact]
        public void TheBankOpenedForLackingGemsListsItsBundlesWithPricesAndItsButtonGrantsOnlyAPaidPurchase()
        {
            // Store purchases are cleared so that no earlier test's purchase is granted; this test
            // starts without stopping the tutorial.
            StandInStore.ClearPurchasesForTest();
            Game.NewStart();
            PlayerItems items = Player.Current.Items;
            int gems = items.ItemCount(Gems);
            // Asking for 100 more gems than the player has makes the Buy button lead to the bank.
            UIDialog dialog = UIDialog.Show(new UIDialog.ItemListBuy("Needed", new[] { new Item(Gems, gems + 100) }));
            Button(dialog.GetComponentInChildren<BuyItemPrefab>(), "Buy").onClick.Invoke();
            UIBank bank = GUIManager.Instance.GetWindow<UIBank>();
            Assert.True(bank.IsOpened);
            UIBankItem[] rows = bank.GetComponentsInChildren<UIBankItem>();
            // The two gem bundles list 11 and 27 gems, both priced "$0.01".
            Assert.Equal(new[] { "11", "27" }, rows.Select(_row => _row.transform.Find("Count").GetComponent<Text>().text));
            Assert.All(rows, _row => Assert.Equal("$0.01", _row.transform.Find("Price").GetComponent<Text>().text));

            // The first press, with no purchase set, changes nothing; the second, after gems_big
            // is set as paid, adds 27.
            Button(rows[1], "Buy").onClick.Invoke();
            Assert.Equal(gems, items.ItemCount(Gems));
            StandInStore.SetPurchaseForTest(BankBundles.getByTag("gems_big").ShopTag);
            Button(rows[1], "Buy").onClick.Invoke();
            Assert.Equal(gems + 27, items.ItemCount(Gems));
        }

        [Fact]
        public void TheStatueOpensItsDailyWindowByItselfAndOnATapAndPaysTheDaysRewardOnce()
        {
            Start();
            EntityBase statue = Player.Current.Entities.GetEntity(EntityDatabase.instance[51]);
            UIDailyBonus window = GUIManager.Instance.GetWindow<UIDailyBonus>();
            int coins = Player.Current.Items.ItemCount(Coins);
            // Three seconds of quarter-second frames are enough for the statue's daily window to
            // open by itself.
            EngineLoop.Run(3f, 0.25f);
            Assert.True(window.IsOpened);
            Button(window, "Take").onClick.Invoke();
            Assert.Equal(coins + 100, Player.Current.Items.ItemCount(Coins));

            GUIManager.Instance.CloseAllWindows(true);
            // Tapped again on the same day, the window opens without its Take button, and closing
            // it pays nothing.
            Game.Tap(statue.ViewGameObject);
            Assert.True(window.IsOpened);
            Assert.False(window.transform.Find("Take").gameObject.activeSelf);
            Button(window, "Close").onClick.Invoke();
            Assert.Equal(coins + 100, Player.Current.Items.ItemCount(Coins));
        }

        [Fact]
        public void TappingACrossPromotionIconShowsThatAppsBanner()
        {
            GameObject scene = Game.NewStart();
            BannerRouterButton icon = scene.transform.Find("GUI/Canvas/Cross promotion icon").GetComponent<BannerRouterButton>();
            // Waits up to 20 seconds, closing windows each second so they do not keep the icon
            // from appearing.
            for (int i = 0; i < 20 && !icon.gameObject.activeSelf; i++)
            {
                EngineLoop.Run(1f, 0.25f);
                GUIManager.Instance.CloseAllWindows(true);
            }
            // The part of the texture name before the first '/' is taken as the app's folder; the
            // banner must come from that same folder.
            string app = icon.transform.Find("Image").GetComponent<RawImage>().texture.name.Split('/')[0];

            icon.OnPointerClick(new PointerEventData(EventSystem.current));
            BannerRouterWindow window = GUIManager.Instance.GetWindow<BannerRouterWindow>();
            Assert.True(window.IsOpened);
            Assert.True(window.bannerButton.gameObject.activeSelf);
            Assert.Equal(app + "/banner.png", window.bannerButton.transform.Find("Image").GetComponent<RawImage>().texture.name);
        }

        [Fact]
        public void TheNewTextsReadInRussianAndEnglishAndTheSubscriptionShowsItsBonusHint()
        {
            Start();
            string[] tags = { "Magic watering can_Selection", "BuyShortage", "hint_production", "hint_animal", "hint_yard" };
            EntityBase raven = Player.Current.Entities.GetEntity(EntityDatabase.instance[50]);
            UISubscribe subscribe = GUIManager.Instance.GetWindow<UISubscribe>();
            Player.Current.level = 2;
            var hints = new List<string>();
            try
            {
                foreach (LanguageCode code in new[] { LanguageCode.Russian, LanguageCode.English })
                {
                    Language.CurrentLanguage = code;
                    // Each tag must read as something other than itself, so it has a text in both
                    // languages.
                    Assert.All(tags, _tag => Assert.NotEqual(_tag, Language.Get(_tag)));
                    GUIManager.Instance.CloseAllWindows(true);
                    Game.Tap(raven.ViewGameObject);
                    UISubscribeItem row = subscribe.GetComponentInChildren<UISubscribeItem>();
                    Button(row, "Info").onClick.Invoke();
                    // The hint moves under the row that shows it.
                    hints.Add(row.transform.Find("Hint/Text").GetComponent<Text>().text);
                }
            }
            finally
            {
                // English is put back in finally so later tests do not run in Russian.
                Language.CurrentLanguage = LanguageCode.English;
            }
            Assert.Equal(new[] { "Пополняется сама, пока действует подписка.", "Refills by itself while the subscription is on." }, hints);
            // Closed with its hint up, the window reopens clickable.
            GUIManager.Instance.CloseAllWindows(true);
            Game.Tap(raven.ViewGameObject);
            // The blocker image is off after reopening, so the window takes clicks again.
            Assert.False(subscribe.transform.Find("Blocker").GetComponent<Image>().enabled);
        }
    }
}
