/*
 * Wires the shop and the windows around it. A buy cell asset is shared by the dialog's items part,
 * next to which a progress part is made. The shop hint gets its own cell list and starts hidden,
 * and the shop window gets its cells and road and footpath buttons. A shop button opens the shop,
 * and entity 14's first shop pack is parented to entity 13. The bank, orders, festival and other
 * windows are placed, and an interstitial ad is set from level 2 with a cooldown expression of
 * 600.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Road;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The dialog's item and progress parts (item cells that can buy what is lacking), the shop window with its cells
        /// and its road and footpath buttons (each starts an edit where the camera looks), the button that opens the shop
        /// (the cow's pen set as its shop pack's parent), the shop hint, the bank and the other windows after which the
        /// interstitial ad is shown, and the ad itself (from level 2, every 10 minutes).
        /// </summary>
        static void AddShop(GameObject _root, GameObject _windows, UIDialog _dialog)
        {
            // The cell is built inactive with a RectTransform so that it wakes only once MakeAsset
            // activates it.
            BuyItemPrefab cell = Asset<BuyItemPrefab>("Buy cell", true);
            GameData.Set(cell, "Icon", Ui<Image>(cell.gameObject, "Icon"));
            GameData.Set(cell, "CountText", Ui<Text>(cell.gameObject, "Count"));
            GameData.Set(cell, "Mark", Child(cell.gameObject, "Mark"));
            Button buy = Ui<Button>(cell.gameObject, "Buy");
            GameData.Set(cell, "BuyItemButton", buy);
            // The price text sits on the buy button, as do the "For items" and "For currency"
            // children.
            GameData.Set(cell, "Price", Ui<Text>(buy.gameObject, "Price"));
            GameData.Set(cell, "ForItems", Child(buy.gameObject, "For items"));
            GameData.Set(cell, "ForCurrency", Child(buy.gameObject, "For currency"));
            // Only the side effect matters here: the cell becomes an active prefab and is then
            // passed as the template for the item cells.
            MakeAsset(cell);

            UIDialogItems items = Prefab<UIDialogItems>("Items part");
            items.Message = Ui<Text>(items.gameObject, "Message");
            items.Items = CellList(items.gameObject, cell);
            GameData.Set(_dialog, "itemsPart", EngineLoop.MakePrefab(items.gameObject).GetComponent<UIDialogItems>());

            UIDialogProgressbar progress = Prefab<UIDialogProgressbar>("Progress part");
            progress.Icon = Ui<Image>(progress.gameObject, "Icon");
            UIValueSlider slider = Ui<UIValueSlider>(progress.gameObject, "Slider");
            slider.Slider = Ui<FillSlider>(slider.gameObject, "Fill");
            GameData.Set(slider.Slider, "fillImage", Ui<Image>(slider.Slider.gameObject, "Image"));
            // The fill range spans the whole 0 to 1.
            GameData.Set(slider.Slider, "fillBorders", new Vector2(0f, 1f));
            slider.Count = Ui<Text>(slider.gameObject, "Count");
            GameData.Set(progress, "slider", slider);
            progress.FillText = Ui<Text>(progress.gameObject, "Fill text");
            progress.SpeedUpButton = Ui<Button>(progress.gameObject, "Speed up");
            // The speed-up price shows on the speed-up button itself.
            progress.SpeedUpPrice = Ui<Text>(progress.SpeedUpButton.gameObject, "Price");
            GameData.Set(_dialog, "progressPart", EngineLoop.MakePrefab(progress.gameObject).GetComponent<UIDialogProgressbar>());

            ShopHint hint = Ui<ShopHint>(_windows, "ShopHint");
            GameData.Set(hint, "descriptionItems", CellList(hint.gameObject, Cell<ItemPrefab>(null, "Hint cell")));
            GameData.Set(hint, "hintName", Ui<Text>(hint.gameObject, "Name"));
            GameData.Set(hint, "hintDescription", Ui<Text>(hint.gameObject, "Description"));
            GameData.Set(hint, "showRelated", Ui<Button>(hint.gameObject, "Show related"));
            GameData.Set(hint, "animator", hint.gameObject.AddComponent<Animator>());
            GameData.Set(hint, "productionList", "hint_production");
            GameData.Set(hint, "animalLink", "hint_animal");
            GameData.Set(hint, "yardLink", "hint_yard");
            // The hint is hidden only after all its fields are set.
            hint.gameObject.SetActive(false);

            ShopWindow shop = Ui<ShopWindow>(_windows, "ShopWindow");
            ItemPrefab entry = Asset<ItemPrefab>("Shop cell", true);
            GameData.Set(entry, "Icon", Ui<Image>(entry.gameObject, "Icon"));
            GameData.Set(entry, "CountText", Ui<Text>(entry.gameObject, "Price"));
            entry.gameObject.AddComponent<Button>();
            // The shop's cells are copied from the ItemPrefab on the made asset, a button cell
            // showing its price.
            GameData.Set(shop, "cells", CellList(shop.gameObject, MakeAsset(entry).GetComponent<ItemPrefab>()));
            // The shop closes first, and then a road point is added at the place where the camera
            // looks.
            Ui<Button>(shop.gameObject, "Road").onClick.AddListener(() => { shop.Close(); TheRoad.Instance.AddPoint(GameCamera.PointCamera()); });
            // A footpath point is wrapped in a RoadPoint tied to Path.Instance.
            Ui<Button>(shop.gameObject, "Footpath").onClick.AddListener(() => { shop.Close(); Path.Instance.AddPoint(new RoadPoint(GameCamera.PointCamera(), Path.Instance)); });
            ShopButton shopButton = Ui<ShopButton>(_windows, "ShopButton");
            shopButton.Button = shopButton.gameObject.AddComponent<Button>();
            shopButton.Button.onClick.AddListener(shopButton.ShowButtonTap);
            // This needs entity 14 to have at least one shop pack, and it makes entity 13 that
            // pack's parent.
            EntityDatabase.instance[14].shopPacks[0].Parent = EntityDatabase.instance[13];

            Ui<UIBank>(_windows, "UIBank");
            AddOrders(Ui<UIOrdersInterface>(_windows, "UIOrdersInterface"));
            Ui<UISuperFriendly>(_windows, "UISuperFriendly");
            UINewFestivalInterface festival = Ui<UINewFestivalInterface>(_windows, "UINewFestivalInterface");
            GameData.Set(festival, "text", Ui<Text>(festival.gameObject, "Text"));
            GameData.Set(festival, "image", Ui<Image>(festival.gameObject, "Image"));

            InterstitialAdMimenia ad = Child(_root, "Interstitial ad").AddComponent<InterstitialAdMimenia>();
            GameData.Set(ad, "minLevel", 2);
            // The cooldown is the expression "600", which the summary gives as ten minutes.
            GameData.Set(ad, "cooldownTimeExp", new Expression("600"));
        }
    }
}
