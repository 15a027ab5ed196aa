using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The GUI root: GUIManager with the GUI camera and the canvas, and under the canvas the windows as their prefabs
        /// hold them (switched on so that they wake; each window then closes itself).
        /// </summary>
        static partial void AddGui(GameObject _root)
        {
            GameObject gui = Child(_root, "GUI");
            GUIManager manager = gui.AddComponent<GUIManager>();
            Canvas canvas = Ui<Canvas>(gui, "Canvas");
            GameData.Set(manager, "canvas", canvas);
            GameData.Set(manager, "guiCamera", Child(gui, "GUI Camera").AddComponent<Camera>());
            GameData.Set(manager, "additiveMaterial", new Material((Shader)null) { name = "Additive" });
            GameData.Set(manager, "grayscaleMaterial", new Material((Shader)null) { name = "Grayscale" });
            GameObject windows = canvas.gameObject;

            UISystemInfo info = Ui<UISystemInfo>(windows, "UISystemInfo");
            GameData.Set(info, "closeButton", Ui<Button>(info.gameObject, "Close"));
            GameData.Set(info, "infoText", Ui<Text>(info.gameObject, "Info"));

            UIConfirmAction confirm = Ui<UIConfirmAction>(windows, "UIConfirmAction");
            confirm.Question = Ui<Text>(confirm.gameObject, "Question");
            confirm.ConfirmButton = Ui<Button>(confirm.gameObject, "Confirm");
            confirm.CancelButton = Ui<Button>(confirm.gameObject, "Cancel");

            UIDialog dialog = Ui<UIDialog>(windows, "UIDialog");
            GameData.Set(dialog, "content", Ui<RectTransform>(dialog.gameObject, "Content"));
            UIDialogText label = Prefab<UIDialogText>("Label part");
            label.Text = Ui<Text>(label.gameObject, "Text");
            // The dialog keeps the component of the prefab, not of the object built here.
            GameData.Set(dialog, "labelPart", EngineLoop.MakePrefab(label.gameObject).GetComponent<UIDialogText>());
            UIDialogButton button = Prefab<UIDialogButton>("Button part");
            button.Button = Ui<Button>(button.gameObject, "Button");
            // The label sits under the Button's own object, not under the part's root.
            button.Text = Ui<Text>(button.Button.gameObject, "Text");
            button.ItemPanel = Ui<RectTransform>(button.gameObject, "Item").gameObject;
            button.ItemIcon = Ui<Image>(button.ItemPanel, "Icon");
            button.ItemCount = Ui<Text>(button.ItemPanel, "Count");
            GameData.Set(dialog, "buttonPart", EngineLoop.MakePrefab(button.gameObject).GetComponent<UIDialogButton>());
            UIDialogInput input = Prefab<UIDialogInput>("Input part");
            InputField field = Ui<InputField>(input.gameObject, "Field");
            GameData.Set(input, "inputField", field);
            Text placeholder = Ui<Text>(field.gameObject, "Placeholder");
            GameData.Set(input, "backgroundText", placeholder);
            // One Text serves both as the part's background text and as the field's placeholder.
            // m_Placeholder and m_TextComponent are InputField's serialized field names; being set
            // by name, they must match exactly.
            GameData.Set(field, "m_Placeholder", placeholder);
            GameData.Set(field, "m_TextComponent", Ui<Text>(field.gameObject, "Text"));
            GameData.Set(dialog, "inputPart", EngineLoop.MakePrefab(input.gameObject).GetComponent<UIDialogInput>());
            AddPanels(_root, windows);
            AddShop(_root, windows, dialog);
        }

        /// <summary>
        /// The producer and feed panels with the windows they open, the storage, the selection highlight, and the
        /// achievements: the player's AchievementManager (src/Data/achievements.json), its window and the button that opens
        /// it, and the board that shows the waiting reward; the clearable log (src/Data/entities.panels.json) with its view
        /// of two parts.
        /// </summary>
        static void AddPanels(GameObject _root, GameObject _windows)
        {
            Feed<UIProduceInterface>(_windows);
            UIFactory factory = Feed<UIFactory>(_windows);
            factory.TaskPanel = Ui<TaskPanel>(factory.gameObject, "Tasks");
            TaskItem slot = Asset<TaskItem>("Slot", true);
            // Each field name is also the name of its child object.
            foreach (string field in new[] { "emptyText", "priceText" }) GameData.Set(slot, field, Ui<Text>(slot.gameObject, field));
            GameData.Set(slot, "image", Ui<Image>(slot.gameObject, "Image"));
            // OpenClotButton is set by name, so it must be spelled as the slot declares it.
            GameData.Set(slot, "OpenClotButton", Ui<Button>(slot.gameObject, "Buy"));
            GameData.Set(factory.TaskPanel, "slots", CellList(factory.TaskPanel.gameObject, MakeAsset(slot).GetComponent<TaskItem>()));
            factory.attentionText = Ui<Text>(factory.gameObject, "Attention");
            Feed<UIFeedAnimalInterface>(_windows);
            Feed<UIClearableObject>(_windows);
            UIProgressInterface progress = Ui<UIProgressInterface>(_windows, "UIProgressInterface");
            // Three bars, each a child named Timer; the array keeps their creation order.
            GameData.Set(progress, "bars", new[] { Timer(progress.gameObject), Timer(progress.gameObject), Timer(progress.gameObject) });
            UITapTapPanel tapTap = Ui<UITapTapPanel>(_windows, "UITapTapPanel");
            GameData.Set(tapTap, "timer", Timer(tapTap.gameObject));
            GameData.Set(tapTap, "tapButton", Ui<Button>(tapTap.gameObject, "Tap"));
            UIStorage storage = Ui<UIStorage>(_windows, "UIStorage");
            GameData.Set(storage, "items", CellList(storage.gameObject, Cell<ItemPrefab>(null, "Item")));
            Child(_root, "Selection").AddComponent<SelectionHighlight>();

            // The player must be a direct child of the root named Player; otherwise Find returns
            // null and this line throws.
            GameData.Fill(_root.transform.Find("Player").gameObject.AddComponent<AchievementManager>(), "achievements.json");
            UIAchievementInterface achievements = Ui<UIAchievementInterface>(_windows, "UIAchievementInterface");
            GameData.Set(achievements, "closeButton", Ui<Button>(achievements.gameObject, "Close"));
            GameData.Set(achievements, "doneCount", Ui<Text>(achievements.gameObject, "Done"));
            // The listener captures the window built above, so it opens that instance.
            Ui<Button>(_windows, "AchievementsButton").onClick.AddListener(() => achievements.Open());
            // One object serves as both the window's public pool and the local used below.
            PooledScrollPanel pool = achievements.achievementsPool = Ui<PooledScrollPanel>(achievements.gameObject, "List");
            GameData.Set(pool, "content", Ui<RectTransform>(pool.gameObject, "Content"));
            GameData.Set(pool, "scrollbar", Ui<Scrollbar>(pool.gameObject, "Scrollbar"));
            AchievementLine line = Asset<AchievementLine>("Line", true);
            foreach (string field in new[] { "title", "progress" }) GameData.Set(line, field, Ui<Text>(line.gameObject, field));
            GameData.Set(line, "rewardButton", Ui<Button>(line.gameObject, "Take"));
            GameData.Set(pool, "prefab", MakeAsset(line).GetComponent<AchievementLine>());
            AchievementBubble board = Child(_root, "Achievements board").AddComponent<AchievementBubble>();
            IconBubble icon = Asset<IconBubble>("Achievement bubble");
            GameData.Set(icon, "icon", Child(icon.gameObject, "Icon").AddComponent<SpriteRenderer>());
            GameData.Set(board, "bubblePrefab", MakeAsset(icon).GetComponent<IconBubble>());
            // Three 1 by 1 sprites with a centre pivot, at indexes 0 to 2 in the order Bronze,
            // Silver, Gold.
            GameData.Set(board, "levelSprites", System.Array.ConvertAll(new[] { "Bronze", "Silver", "Gold" }, _name =>
            {
                Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
                sprite.name = _name;
                return sprite;
            }));

            // Built outside the root; it serves only as the source of entity 90's view prefab.
            ClearableObjectView log = new GameObject("Log view").AddComponent<ClearableObjectView>();
            foreach (string part in new[] { "Branches", "Trunk" }) Child(log.gameObject, part).AddComponent<ClearableObjectItem>().Owner = log;
            EntityDatabase.instance[90].View = EngineLoop.MakePrefab(log.gameObject);
        }

        /// <summary>A feed panel: under its panel the basket and the list of recipe cells.</summary>
        static T Feed<T>(GameObject _windows) where T : UIFeedBase
        {
            // The window's object is named after its type, e.g. UIFactory.
            T feed = Ui<T>(_windows, typeof(T).Name);
            CanvasGroup panel = Ui<CanvasGroup>(feed.gameObject, "Panel");
            GameData.Set(feed, "panel", panel);
            GameData.Set(feed, "harvest", Cell<DragItemPrefab>(panel.gameObject, "Basket"));
            GameData.Set(feed, "recipes", CellList(panel.gameObject, Cell<DragItemPrefab>(null, "Recipe")));
            // The is test also holds for types derived from UIProduceInterface.
            if (feed is UIProduceInterface)
            {
                foreach (string field in new[] { "vipBadge", "vipIndicator" }) GameData.Set(feed, field, Ui<RectTransform>(feed.gameObject, field).gameObject);
            }
            return feed;
        }

        /// <summary>An item cell with its icon and count, under _parent or (for null) made a prefab.</summary>
        static T Cell<T>(GameObject _parent, string _name) where T : ItemPrefab
        {
            // With a null parent the cell is built outside the scene and the prefab's component is
            // returned; with a parent, the built cell itself is returned.
            T cell = _parent != null ? Ui<T>(_parent, _name) : Asset<T>(_name, true);
            GameData.Set(cell, "Icon", Ui<Image>(cell.gameObject, "Icon"));
            GameData.Set(cell, "CountText", Ui<Text>(cell.gameObject, "Count"));
            return _parent != null ? cell : MakeAsset(cell).GetComponent<T>();
        }

        /// <summary>
        /// Names the list and hands it _prefab unchanged, so the caller must pass a prefab already
        /// made.
        /// </summary>
        static GUIList CellList(GameObject _parent, GUIItem _prefab)
        {
            GUIList list = Ui<GUIList>(_parent, "List");
            GameData.Set(list, "prefab", _prefab);
            return list;
        }

        static UITimeSlider Timer(GameObject _parent)
        {
            UITimeSlider timer = Ui<UITimeSlider>(_parent, "Timer");
            timer.Slider = Ui<FillSlider>(timer.gameObject, "Fill");
            GameData.Set(timer.Slider, "fillImage", Ui<Image>(timer.Slider.gameObject, "Image"));
            GameData.Set(timer.Slider, "fillBorders", new Vector2(0f, 1f));
            timer.Count = Ui<Text>(timer.gameObject, "Time");
            return timer;
        }

        /// <summary>A UI object (with a RectTransform) under _parent holding a new T.</summary>
        public static T Ui<T>(GameObject _parent, string _name) where T : Component
        {
            GameObject go = new GameObject(_name, typeof(RectTransform));
            go.transform.SetParent(_parent.transform);
            // A RectTransform is already there from the constructor, so asking for one returns it
            // instead of adding a second.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>A UI object outside the scene holding a new T: made a prefab once filled.</summary>
        static T Prefab<T>(string _name) where T : Component
        {
            // Unparented, the object stays at the scene root until it is made a prefab.
            return new GameObject(_name, typeof(RectTransform)).AddComponent<T>();
        }
    }
}
