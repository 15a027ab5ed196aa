/*
 * Builds the social parts of the scene while the root is still inactive. It puts three service
 * objects under the root and one gateway object at the top level, then fills the windows under the
 * root's canvas, giving each its child widgets through GameData.Set. The friend button and the
 * item cell are built as templates, and their components become the prefabs of the friends list
 * and of the two level-up lists. The settings window gets one toggle per LanguageCode through
 * LanguageToggle.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The start-up services (SocialManager, CrashlyticsInit, the browser bridge: a scene root, as it outlives the
        /// scene) and under the GUI canvas the friend's header, the friend and gift buttons, the settings window, the
        /// pause window and the level-up window.
        /// </summary>
        static partial void AddSocial(GameObject _root, GameObject _player)
        {
            Child(_root, "SocialManager").AddComponent<SocialManager>();
            Child(_root, "Firebase").AddComponent<CrashlyticsInit>();
            // This object is created outside the inactive root, so it is active at once and its
            // component wakes now rather than when Build activates the root.
            new GameObject("WebGLGateway").AddComponent<WebGLGateway>();
            Child(_root, "FriendReward").AddComponent<FriendReward>().Reward = new[] { new Mimenia.SDK.Items.Item(1, 10) };
            // includeInactive is true because the root is still inactive during the build, and
            // without it GetComponentInChildren would skip the canvas.
            GameObject windows = _root.GetComponentInChildren<Canvas>(true).gameObject;

            UILikeInterface like = Ui<UILikeInterface>(windows, "UILikeInterface");
            GameData.Set(like, "name", Ui<Text>(like.gameObject, "Name"));
            GameData.Set(like, "level", Ui<Text>(like.gameObject, "Level"));
            GameData.Set(like, "image", Ui<RawImage>(like.gameObject, "Photo"));
            GameData.Set(like, "noImage", Ui<Image>(like.gameObject, "NoPhoto"));

            UISuperFriendlyButton friend = Asset<UISuperFriendlyButton>("Friend", true);
            Button button = Ui<Button>(friend.gameObject, "Button");
            button.gameObject.AddComponent<Image>();
            GameData.Set(friend, "button", button);
            GameData.Set(friend, "buttonText", Ui<Text>(button.gameObject, "Text"));
            ModeSwitcher mode = Ui<ModeSwitcher>(friend.gameObject, "Mode");
            Child(mode.gameObject, "Todo");
            Child(mode.gameObject, "Done");
            GameData.Set(friend, "mode", mode);
            // The friend button assembled above becomes the Friends list's prefab through
            // MakeAsset, and the list takes the UISuperFriendlyButton on the returned object.
            GameData.Set(Ui<UIFriendButtons>(windows, "Friends"), "prefab", MakeAsset(friend).GetComponent<UISuperFriendlyButton>());

            UISettingsInterface settings = Ui<UISettingsInterface>(windows, "UISettingsInterface");
            GameData.Set(settings, "fbButton", Ui<Button>(settings.gameObject, "Facebook login"));
            // Enum.GetValues yields every code in order of its value, so the array holds one
            // toggle per code. With three codes there are three toggles, each on a child named by
            // the code's ToString.
            GameData.Set(settings, "languageToggles", System.Array.ConvertAll((LanguageCode[])System.Enum.GetValues(typeof(LanguageCode)), _code => LanguageToggle(settings.gameObject, _code)));

            QuitWindow quit = Ui<QuitWindow>(windows, "QuitWindow");
            GameData.Set(quit, "message", Ui<Text>(quit.gameObject, "Message"));

            GameObject cellObject = new GameObject("Item cell", typeof(RectTransform));
            // The cell is kept inactive as a template, and its ItemPrefab component is what both
            // level-up lists below take as their prefab.
            cellObject.SetActive(false);
            ItemPrefab cell = cellObject.AddComponent<ItemPrefab>();
            GameData.Set(cell, "Icon", Ui<Image>(cellObject, "Icon"));
            GameData.Set(cell, "CountText", Ui<Text>(cellObject, "Count"));
            EngineLoop.MakePrefab(cellObject).SetActive(true);

            UILevelUpInterface levelUp = Ui<UILevelUpInterface>(windows, "UILevelUpInterface");
            GameData.Set(levelUp, "takeButton", Ui<Button>(levelUp.gameObject, "Take"));
            GameData.Set(levelUp, "fbButton", Ui<Button>(levelUp.gameObject, "Facebook login"));
            // The checkbox sits one level down, under the window's Share child.
            CheckBoxButton share = Ui<CheckBoxButton>(Ui<RectTransform>(levelUp.gameObject, "Share").gameObject, "CheckBox");
            GameData.Set(share, "checkImage", Ui<Image>(share.gameObject, "Check"));
            GameData.Set(levelUp, "checkBoxButton", share);
            GameData.Set(levelUp, "levelText", Ui<Text>(levelUp.gameObject, "Level"));
            GameData.Set(levelUp, "levelMessageText", Ui<Text>(levelUp.gameObject, "Message"));
            // Each string is both the child's name and the window's field that the list fills, and
            // both lists share the one cell prefab.
            foreach (string list in new[] { "rewardItems", "newItemPanel" })
            {
                GUIList items = Ui<GUIList>(levelUp.gameObject, list);
                GameData.Set(items, "prefab", cell);
                GameData.Set(levelUp, list, items);
            }
        }

        /// <summary>The settings window's toggle for a language (those of language.json, one per LanguageCode).</summary>
        static LanguageToggleButton LanguageToggle(GameObject _window, LanguageCode _language)
        {
            // The LanguageToggleButton goes on the Button's own object, so the images and texts
            // below are looked up as that object's children.
            LanguageToggleButton button = Ui<Button>(_window, _language.ToString()).gameObject.AddComponent<LanguageToggleButton>();
            GameObject toggle = button.gameObject;
            button.myLanguage = _language;
            // Each string is both the child's name and the field it fills.
            foreach (string image in new[] { "okImage", "frameImage", "flagImage", "shadow" })
                GameData.Set(button, image, Ui<Image>(toggle, image));
            foreach (string text in new[] { "activeText", "passiveText" })
                GameData.Set(button, text, Ui<Text>(toggle, text));
            return button;
        }
    }
}
