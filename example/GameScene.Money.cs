using System.Reflection;
using System.Text.Json;
using Mimenia.SDK;
using Mimenia.SDK.BannerRouter;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Networking;
using Mimenia.SDK.Saves.DataObjects;
using Mimenia.SDK.VIPBonus;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// What the game sells and gives: the player's purchases (PlayerValue), the store (BankBundles from
        /// src/Data/bank.json and the store wrapper), the VIP boosters (src/Data/vip.json), the special offers
        /// (src/Data/offers.json), the cross-promotion, the premade daily reward and subscription buildings, and
        /// their windows.
        /// </summary>
        static partial void AddMoney(GameObject _root, GameObject _player)
        {
            PlayerValue value = _player.AddComponent<PlayerValue>();
            GameData.Set(value, "whaleDefiner", new Expression("L"));

            GameObject store = Child(_root, "Store");
            GameData.Fill(store.AddComponent<BankBundles>(), "bank.json");
            store.AddComponent<IAPUnityWrapper>();
            // The bundles wake first: the offer button, under the GUI, asks them in its Awake for an offer still running.
            store.transform.SetAsFirstSibling();

            // The DataManager must be a direct child of the root with that name, or Find returns
            // null and this throws.
            AddVip(_root.transform.Find("DataManager").GetComponent<DataManager>());
            GameData.Fill(Child(_root, "Special offers").AddComponent<SpecialOffers>(), "offers.json");

            BannerRouter router = Child(_root, "Banner router").AddComponent<BannerRouter>();
            router.InstallRewardRubies = 5;
            // Icons and banners are added in pairs, one of each per app, so both lists keep the
            // apps in the same order.
            router.Icons.Add(new LoadedFile { Checksum = "app1-icon", Path = "app1/icon.png" });
            router.Banners.Add(new LoadedFile { Checksum = "app1-banner", Path = "app1/banner.png" });
            router.Icons.Add(new LoadedFile { Checksum = "app2-icon", Path = "app2/icon.png" });
            router.Banners.Add(new LoadedFile { Checksum = "app2-banner", Path = "app2/banner.png" });

            PlayerEntities entities = _player.GetComponent<PlayerEntities>();
            entities.Defaults.Add(new EntityDefaults { ID = 50, Data = 50, Position = new Vector3(8, 0, -4) });
            entities.Defaults.Add(new EntityDefaults { ID = 51, Data = 51, Position = new Vector3(8, 0, 4) });

            // GUI/Canvas is the path AddGui creates, so AddGui must already have run.
            AddMoneyWindows(_root.transform.Find("GUI/Canvas").gameObject);
        }

        static void AddVip(DataManager _data)
        {
            // itemDatabase is private and read by reflection; if the field is renamed, GetField
            // returns null and this throws.
            ItemDatabase itemDatabase = (ItemDatabase)typeof(DataManager).GetField("itemDatabase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_data);
            VIP vip = ScriptableObject.CreateInstance<VIP>();
            JsonElement json = JsonDocument.Parse(GameData.Read("vip.json")).RootElement;
            // The whole file overwrites the VIP's serialized fields; the bonus item is then built
            // on its own, as its Item is named by a database index.
            JsonUtility.FromJsonOverwrite(json.GetRawText(), vip);
            JsonElement bonusJson = json.GetProperty("bonusItem");
            BonusItem bonus = ScriptableObject.CreateInstance<BonusItem>();
            JsonUtility.FromJsonOverwrite(bonusJson.GetRawText(), bonus);
            bonus.name = bonusJson.GetProperty("name").GetString();
            bonus.Item = itemDatabase[bonusJson.GetProperty("Item").GetInt32()];
            bonus.Owner = vip;
            // This replaces any Settings the JSON gave: three entries, entry i holding the booster
            // type of value i.
            vip.Settings = new VIP.BoosterSettings[3];
            for (int i = 0; i < vip.Settings.Length; i++)
            {
                vip.Settings[i] = new VIP.BoosterSettings { BoosterType = (VIP.BoosterType)i, Owner = vip };
            }
            // The value of Subscribtion must be below 3 to index Settings; only that booster gets
            // the bonus.
            vip.Settings[(int)VIP.BoosterType.Subscribtion].Bonuses.Add(bonus);
        }

        static void AddMoneyWindows(GameObject _windows)
        {
            UISubscribe subscribe = Ui<UISubscribe>(_windows, "UISubscribe");
            GameObject go = subscribe.gameObject;
            ModeSwitcher modes = Ui<ModeSwitcher>(go, "Modes");
            foreach (string mode in new[] { "active", "over", "inactive" }) Child(modes.gameObject, mode);
            GameData.Set(subscribe, "modeSwitcher", modes);
            GameData.Set(subscribe, "subscribeButton", Ui<Button>(go, "Subscribe"));
            GameData.Set(subscribe, "unsubscribeButton", Ui<Button>(go, "Unsubscribe"));
            GameData.Set(subscribe, "timeText", Ui<Text>(go, "Time"));
            // Inactive, so its Awake does not run before the fields below are set.
            UISubscribeItem bonusRow = InactivePrefab<UISubscribeItem>("Bonus row");
            GameData.Set(bonusRow, "Icon", Ui<Image>(bonusRow.gameObject, "Icon"));
            // The count text is bound to the child named Name.
            GameData.Set(bonusRow, "CountText", Ui<Text>(bonusRow.gameObject, "Name"));
            GameData.Set(bonusRow, "infoButton", Ui<Button>(bonusRow.gameObject, "Info"));
            GameData.Set(subscribe, "bonusItems", List(go, "Bonuses", bonusRow));
            Animation hint = Ui<Animation>(go, "Hint");
            // hintAnimaion is set by name, so it must be spelled as the window's field.
            GameData.Set(subscribe, "hintAnimaion", hint);
            GameData.Set(subscribe, "hintText", Ui<Text>(hint.gameObject, "Text"));
            GameData.Set(subscribe, "unclickableBG", Ui<Image>(go, "Blocker"));
            GameData.Set(subscribe, "subscribeText", Ui<Text>(go, "Price"));
            GameData.Set(subscribe, "subscribeTag", "vip_subscribe");

            UIDailyBonus daily = Ui<UIDailyBonus>(_windows, "UIDailyBonus");
            go = daily.gameObject;
            // Each day comes from a prefab built outside the scene; the final day is built in the
            // window itself.
            GameData.Set(daily, "daysList", List(go, "Days", DayPrefab(null, "Day")));
            GameData.Set(daily, "finalDay", DayPrefab(go, "Final day"));
            GameData.Set(daily, "takeButton", Ui<Button>(go, "Take"));
            GameData.Set(daily, "closeButton", Ui<Button>(go, "Close"));
            GameData.Set(daily, "shineEffect", Ui<ParticleSystem>(go, "Shine"));
            modes = Ui<ModeSwitcher>(go, "Modes");
            foreach (string mode in new[] { "raven", "statue" }) Child(modes.gameObject, mode);
            GameData.Set(daily, "modeSwitcher", modes);

            UIVoteInterface vote = Ui<UIVoteInterface>(_windows, "UIVoteInterface");
            GameData.Set(vote, "voteButton", Ui<Button>(vote.gameObject, "Vote"));
            GameData.Set(vote, "closeButton", Ui<Button>(vote.gameObject, "Close"));

            UISuperOfferInterface offer = Ui<UISuperOfferInterface>(_windows, "UISuperOfferInterface");
            foreach (string field in new[] { "saleText", "priceText", "timeText" }) GameData.Set(offer, field, Ui<Text>(offer.gameObject, field));
            GameData.Set(offer, "buyButton", Ui<Button>(offer.gameObject, "Buy"));
            GameData.Set(offer, "closeButton", Ui<Button>(offer.gameObject, "Close"));

            UISpecialOfferButton offerButton = Ui<UISpecialOfferButton>(_windows, "UISpecialOfferButton");
            offerButton.Timer = Ui<Text>(offerButton.gameObject, "Timer");
            offerButton.LastSecondsEffect = Ui<ParticleSystem>(offerButton.gameObject, "Last seconds");
            // The button added here opens the offer window built above.
            offerButton.gameObject.AddComponent<Button>().onClick.AddListener(() => offer.Open());

            UILootbox lootbox = Ui<UILootbox>(_windows, "UILootbox");
            go = lootbox.gameObject;
            UILootboxItem lootItem = InactivePrefab<UILootboxItem>("Loot item");
            GameData.Set(lootItem, "Icon", Ui<Image>(lootItem.gameObject, "Icon"));
            GameData.Set(lootItem, "CountText", Ui<Text>(lootItem.gameObject, "Count"));
            lootItem.Animations = lootItem.gameObject.AddComponent<Animator>();
            GameData.Set(lootbox, "itemList", List(go, "Items", lootItem));
            // Four present kinds in the order Normal, Rare, Epic, Legendary.
            GameData.Set(lootbox, "presentTypes", new[] { Child(go, "Normal"), Child(go, "Rare"), Child(go, "Epic"), Child(go, "Legendary") });

            BannerRouterWindow banner = Ui<BannerRouterWindow>(_windows, "BannerRouterWindow");
            banner.bannerButton = Ui<BannerButton>(banner.gameObject, "Banner");
            GameData.Set(banner.bannerButton, "image", Ui<RawImage>(banner.bannerButton.gameObject, "Image"));
            banner.infoText = Ui<Text>(banner.gameObject, "Info");

            BannerRouterButton icon = Ui<BannerRouterButton>(_windows, "Cross promotion icon");
            GameData.Set(icon, "image", Ui<RawImage>(icon.gameObject, "Image"));
            GameData.Set(icon, "scaler", icon.gameObject.AddComponent<TweenScale>());

            // UIBank is not made here: it must already be a child of the canvas, or this throws.
            UIBank bank = _windows.transform.Find("UIBank").GetComponent<UIBank>();
            UIBankItem bankRow = InactivePrefab<UIBankItem>("Bundle row");
            GameData.Set(bankRow, "Icon", Ui<Image>(bankRow.gameObject, "Icon"));
            GameData.Set(bankRow, "CountText", Ui<Text>(bankRow.gameObject, "Count"));
            GameData.Set(bankRow, "price", Ui<Text>(bankRow.gameObject, "Price"));
            GameData.Set(bankRow, "buyButton", Ui<Button>(bankRow.gameObject, "Buy"));
            GameData.Set(bank, "bundles", List(bank.gameObject, "Bundles", bankRow));
            GameData.Set(bank, "page", "gems");
        }

        /// <summary>A prefab whose Awake waits for its fields: it wakes in its copies.</summary>
        static T InactivePrefab<T>(string _name) where T : Component
        {
            GameObject go = new GameObject(_name, typeof(RectTransform));
            // Deactivated before AddComponent, since Unity runs no Awake on an inactive object
            // until it is activated.
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        static GUIList List(GameObject _parent, string _name, GUIItem _prefab)
        {
            GUIList list = Ui<GUIList>(_parent, _name);
            // Unlike CellList, this makes the prefab itself from the built item.
            GameData.Set(list, "prefab", EngineLoop.MakePrefab(_prefab.gameObject).GetComponent<GUIItem>());
            return list;
        }

        static DayItemPrefab DayPrefab(GameObject _parent, string _name)
        {
            // A null parent builds the day as a prefab source outside the scene, left active,
            // unlike InactivePrefab.
            DayItemPrefab day = _parent == null ? Prefab<DayItemPrefab>(_name) : Ui<DayItemPrefab>(_parent, _name);
            GameObject go = day.gameObject;
            GameData.Set(day, "countText", Ui<Text>(go, "Count"));
            GameData.Set(day, "rewardImage", Ui<Image>(go, "Reward"));
            GameData.Set(day, "tick", Ui<Image>(go, "Tick"));
            GameData.Set(day, "bg", Ui<Image>(go, "Background"));
            GameData.Set(day, "dayText", Ui<Text>(go, "Day"));
            GameData.Set(day, "activePanel", Child(go, "Active"));
            GameData.Set(day, "subscribtionIndicator", Child(go, "Subscription"));
            return day;
        }
    }
}
