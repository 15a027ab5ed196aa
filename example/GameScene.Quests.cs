/*
 * Builds the quest and order side of the scene from JSON and code. It loads the task database and
 * gives each currency reward its item by id, then loads the quest database. For each quest entry
 * it links the required quests and builds a holder prefab, whose QuestActionsOrder lists one
 * QuestActions per stage, each filled with step components by Step. It then wires the quest
 * window, the circus and board views, the active-quest bar and the notification, and adds three
 * entities that stand on the map from the start. AddOrders wires the board's orders window from
 * here.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Fences;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Saves.DataObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class GameScene
    {
        /// <summary>
        /// The quests of src/Data/quests.json (each with its holder prefab: a QuestActionsOrder and one QuestActions per
        /// stage holding its steps), the task generators of tasks.json, the player's quests and orders, the quest window,
        /// and the order board, the circus (a box in a place per task of its set, and the lion of its show) and a citizen on the map.
        /// </summary>
        static partial void AddQuests(GameObject _root, GameObject _player)
        {
            DataManager data = _root.GetComponentInChildren<DataManager>(true);
            TaskDatabase tasks = GameData.LoadDatabase<TaskDatabase, TaskData>("tasks");
            GameData.Set(data, "taskDatabase", tasks);
            // The item database is read from DataManager's non-public instance field by
            // reflection, and is indexed by the reward's integer id below.
            ItemDatabase items = (ItemDatabase)typeof(DataManager).GetField("itemDatabase", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(data);
            // A currency reward's item is an asset: the data names it by its id.
            using (JsonDocument doc = JsonDocument.Parse(GameData.Read("tasks.json")))
            {
                // The JSON and the loaded database are walked in step: the i-th JSON setting fills
                // tasks.Settings[i], and its j-th reward fills CurrencyRewards[j]. For example, a
                // Type of 5 on the first reward of the second setting sets
                // Settings[1].CurrencyRewards[0].Type to items[5], so both must keep the same
                // order and counts.
                int i = 0;
                foreach (JsonElement settings in doc.RootElement.GetProperty("Settings").EnumerateArray())
                {
                    int j = 0;
                    foreach (JsonElement reward in settings.GetProperty("CurrencyRewards").EnumerateArray()) tasks.Settings[i].CurrencyRewards[j++].Type = items[reward.GetProperty("Type").GetInt32()];
                    i++;
                }
            }
            QuestDatabase quests = GameData.LoadDatabase<QuestDatabase, QuestData>("quests");
            using (JsonDocument doc = JsonDocument.Parse(GameData.Read("quests.json")))
            {
                foreach (JsonElement entry in doc.RootElement.GetProperty("entries").EnumerateArray())
                {
                    // A quest is looked up by its id, so every id in quests.json must already be
                    // in the database loaded above.
                    QuestData quest = quests[entry.GetProperty("id").GetInt32()];
                    List<QuestData> required = new List<QuestData>();
                    // The "required" list is optional; without it the quest gets an empty array
                    // rather than null.
                    if (entry.TryGetProperty("required", out JsonElement ids))
                    {
                        foreach (JsonElement id in ids.EnumerateArray()) required.Add(quests[id.GetInt32()]);
                    }
                    quest.RequiredQuests = required.ToArray();
                    // Only quests with UsePending get a giver prefab, an empty object named after
                    // the quest plus " giver".
                    if (quest.UsePending) quest.GiverPrefab = EngineLoop.MakePrefab(new GameObject(quest.name + " giver"));
                    GameObject holder = new GameObject(quest.name);
                    QuestActionsOrder order = holder.AddComponent<QuestActionsOrder>();
                    foreach (JsonElement stage in entry.GetProperty("stages").EnumerateArray())
                    {
                        // Each stage gets its own child with a QuestActions, so the holder may
                        // have several children named "Stage"; order.Acts keeps them in JSON
                        // order.
                        QuestActions act = Child(holder, "Stage").AddComponent<QuestActions>();
                        // The steps become QuestLogic components on the stage's own object and are
                        // added to Stages in the order the JSON gives them.
                        foreach (JsonElement step in stage.EnumerateArray()) act.Stages.Add(Step(act.gameObject, step));
                        order.Acts.Add(act);
                    }
                    GameData.Set(quest, "holder", EngineLoop.MakePrefab(holder));
                    // The order is fetched through quest.Holder, after the holder field is set
                    // above, and not from the local holder object.
                    GameData.Set(quest, "order", quest.Holder.GetComponent<QuestActionsOrder>());
                }
            }
            _player.AddComponent<Tasks>();
            _player.AddComponent<PlayerQuests>();

            // The quest window is looked up under the canvas, including inactive children.
            QuestsInterface window = Ui<QuestsInterface>(_root.GetComponentInChildren<Canvas>(true).gameObject, "QuestsInterface");
            GameData.Set(window, "title", Ui<Text>(window.gameObject, "Title"));
            GameData.Set(window, "description", Ui<Text>(window.gameObject, "Description"));
            GameData.Set(window, "closeButton", Ui<Button>(window.gameObject, "Close"));
            QuestLine line = Prefab<QuestLine>("Objective");
            // Each of these names is used both as the child's name and as the field it fills, and
            // the same holds for the two text fields on the next line.
            foreach (string field in new[] { "itemImage", "okImage" }) GameData.Set(line, field, Ui<Image>(line.gameObject, field));
            foreach (string field in new[] { "itemProgress", "itemDescription" }) GameData.Set(line, field, Ui<Text>(line.gameObject, field));
            GameData.Set(line, "infoButton", Ui<Button>(line.gameObject, "Info"));
            GameData.Set(line, "divider", Ui<RectTransform>(line.gameObject, "Divider").gameObject);
            GUIList list = Ui<GUIList>(window.gameObject, "Objectives");
            // The list's prefab is the QuestLine on the object made into a prefab, so rows are
            // copied from that template.
            GameData.Set(list, "prefab", EngineLoop.MakePrefab(line.gameObject).GetComponent<QuestLine>());
            GameData.Set(window, "objectives", list);

            GameObject circus = new GameObject("Circus view");
            // The circus is built inactive, so its parts wake only after ViewPrefab has made it a
            // prefab and activated it, with their fields already set.
            circus.SetActive(false);
            EntityCircusView circusView = circus.AddComponent<EntityCircusView>();
            EntityCircusBox box = Child(circus, "Box").AddComponent<EntityCircusBox>();
            GameData.Set(box, "icon", box.gameObject.AddComponent<SpriteRenderer>());
            GameData.Set(box, "done", Child(box.gameObject, "Done"));
            circusView.BoxPrefab = box;
            // The circus gets two box places, named "Place 0" and "Place 1".
            circusView.BoxPositions = new[] { Child(circus, "Place 0").transform, Child(circus, "Place 1").transform };
            circusView.LionPositon = Child(circus, "Lion place").transform;
            GameObject lion = new GameObject("Lion");
            // The lion scales its own transform.
            lion.AddComponent<UnitAppearance>().ScalingNode = lion.transform;
            lion.AddComponent<Animator>();
            circusView.LionPrefab = EngineLoop.MakePrefab(lion);
            EntityDatabase.instance[40].View = ViewPrefab(circus);

            GameObject board = new GameObject("Board view");
            EntityBoardView boardView = board.AddComponent<EntityBoardView>();
            // The board holds two order slots, "Order 0" and "Order 1", and each one shows a tick
            // sprite on a child.
            boardView.tasks = new BoardTaskView[2];
            for (int i = 0; i < boardView.tasks.Length; i++)
            {
                boardView.tasks[i] = Child(board, "Order " + i).AddComponent<BoardTaskView>();
                GameData.Set(boardView.tasks[i], "tick", Child(boardView.tasks[i].gameObject, "Tick").AddComponent<SpriteRenderer>());
            }
            // Unlike the circus, the board is made a prefab directly, without being built inactive
            // first.
            EntityDatabase.instance[41].View = EngineLoop.MakePrefab(board);

            Child(_root, "HouseFenceBuilder").AddComponent<HouseFenceBuilder>();
            GameObject canvas = _root.GetComponentInChildren<Canvas>(true).gameObject;
            UiActiveQuestButton button = InactivePrefab<UiActiveQuestButton>("Active quest");
            GameData.Set(button, "image", Ui<Image>(button.gameObject, "Icon"));
            GameData.Set(button, "button", button.gameObject.AddComponent<Button>());
            // Each indicator's name is both its child's name and the button field it fills, and
            // each indicator shows its text on a "Label" child.
            foreach (string field in new[] { "indicatorDone", "indicatorUpdate" })
            {
                ResourceIndicator indicator = Ui<ResourceIndicator>(button.gameObject, field);
                indicator.label = Ui<Text>(indicator.gameObject, "Label");
                GameData.Set(button, field, indicator);
            }
            foreach (string field in new[] { "indicatorNew", "shineAnimation" }) GameData.Set(button, field, Ui<RectTransform>(button.gameObject, field).gameObject);
            // The button gets a legacy Animation component, not an Animator.
            button.anim = button.gameObject.AddComponent<Animation>();
            UIActiveQuest bar = Ui<UIActiveQuest>(canvas, "UIActiveQuest");
            GUIList buttons = Ui<GUIList>(bar.gameObject, "Quests");
            GameData.Set(buttons, "prefab", EngineLoop.MakePrefab(button.gameObject).GetComponent<UiActiveQuestButton>());
            GameData.Set(bar, "questGuiList", buttons);
            UIQuestNotification notification = Ui<UIQuestNotification>(canvas, "UIQuestNotification");
            notification.Panel = Ui<RectTransform>(notification.gameObject, "Panel");

            PlayerEntities entities = _player.GetComponent<PlayerEntities>();
            // Each of the three defaults uses the same number for ID and Data, and they are placed
            // at (8,0,0), (0,0,8) and (2,0,2).
            entities.Defaults.Add(new EntityDefaults { ID = 40, Data = 40, Position = new Vector3(8, 0, 0) });
            entities.Defaults.Add(new EntityDefaults { ID = 41, Data = 41, Position = new Vector3(0, 0, 8) });
            entities.Defaults.Add(new EntityDefaults { ID = 42, Data = 42, Position = new Vector3(2, 0, 2) });
        }

        /// <summary>The board's orders window: a row per place, with the progress bar of a waiting place.</summary>
        static void AddOrders(UIOrdersInterface _window)
        {
            // The orders window is built from a row prefab holding task and reward texts, complete
            // and reject buttons, and a progress bar with time and price texts, a slider and a
            // speed-up button.
            GameData.Set(_window, "closeButton", Ui<Button>(_window.gameObject, "Close"));
            UIOrderRow row = Prefab<UIOrderRow>("Order");
            foreach (string field in new[] { "tasks", "rewards" }) GameData.Set(row, field, Ui<Text>(row.gameObject, field));
            foreach (string field in new[] { "completeButton", "rejectButton" }) GameData.Set(row, field, Ui<Button>(row.gameObject, field));
            UIQuestProgressBar bar = Ui<UIQuestProgressBar>(row.gameObject, "progress");
            foreach (string field in new[] { "timeText", "priceText" }) GameData.Set(bar, field, Ui<Text>(bar.gameObject, field));
            GameData.Set(bar, "slider", Ui<Slider>(bar.gameObject, "slider"));
            GameData.Set(bar, "speedUpButton", Ui<Button>(bar.gameObject, "speedUpButton"));
            GameData.Set(row, "progress", bar);
            GameData.Set(_window, "orders", List(_window.gameObject, "Orders", row));
        }

        /// <summary>A quest step of the named class, its fields from the JSON; a number given for an EntityData field is that entity's id, a list of numbers for an EntityData[] field their entities.</summary>
        private static QuestLogic Step(GameObject _stage, JsonElement _step)
        {
            // The "type" value must be the full name of a QuestLogic subclass in QuestLogic's own
            // assembly, because the component type is looked up there.
            QuestLogic step = (QuestLogic)_stage.AddComponent(typeof(QuestLogic).Assembly.GetType(_step.GetProperty("type").GetString()));
            // This collects the properties that are neither entity fields nor unmatched names, to
            // be written in one pass at the end.
            Dictionary<string, object> plain = new Dictionary<string, object>();
            foreach (JsonProperty property in _step.EnumerateObject())
            {
                // Only a public field whose name matches the JSON property is used; any other
                // property, "type" included unless the class declares such a field, is dropped.
                FieldInfo field = step.GetType().GetField(property.Name);
                // For example, "target": 11 on an EntityData field stores
                // EntityDatabase.instance[11], and a list such as [10, 12] on an EntityData[]
                // field stores both entities.
                if (field != null && field.FieldType == typeof(EntityData)) field.SetValue(step, EntityDatabase.instance[property.Value.GetInt32()]);
                else if (field != null && field.FieldType == typeof(EntityData[])) field.SetValue(step, Array.ConvertAll(JsonSerializer.Deserialize<int[]>(property.Value.GetRawText()), _id => EntityDatabase.instance[_id]));
                else if (field != null) plain[property.Name] = property.Value;
            }
            // The remaining values are written out as one JSON object and applied with
            // JsonUtility. That call changes only the fields present in that JSON, so the entity
            // fields set above are kept.
            JsonUtility.FromJsonOverwrite(JsonSerializer.Serialize(plain), step);
            return step;
        }
    }
}
