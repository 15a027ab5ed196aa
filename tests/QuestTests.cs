/*
 * Plays quests from a new start: the Board quest followed by the Circus quest, saving and loading
 * quest state, generated objective sizes, a feed queue of guests, the quest window, the task
 * board, a set of side quests with their payouts, and the quest bar with its prompt. Tests that
 * listen to CBQuestManager's static events subscribe inside try and unsubscribe in finally. Main
 * quests are read through player.Quests.AllQuests[0] and side quests through AllQuests[1]; each
 * list's GetCurrents gives the running orders, and the tests read objective progress from their
 * Active stage.
 */
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Example;
using Facebook.Unity;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Fences;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class QuestTests
    {
        [Fact]
        public void PlayingAQuest()
        {
            Game.NewStart();
            Player player = Player.Current;
            var events = new List<string>();
            // Each handler appends a line to events, so the final check covers the order as well
            // as the count of callbacks.
            System.Action<QuestActionsOrder, bool> begin = (o, n) => events.Add("begin " + o.OwnerQuest.name + " " + n);
            System.Action<QuestActionsOrder> complete = o => events.Add("complete " + o.OwnerQuest.name);
            System.Action<QuestActions, QuestLogic> progress = (a, l) => events.Add("progress");
            CBQuestManager.OnQuestBegin += begin;
            CBQuestManager.OnQuestComplete += complete;
            CBQuestManager.OnQuestUpdateProgress += progress;
            try
            {
                Assert.Equal("Board", player.Quests.Pending.name);
                player.Quests.QuestPendingBegin();
                QuestActionsOrder order = player.Quests.AllQuests[0].GetCurrents()[0];
                Assert.False(order.Active.GetObjectives()[0].IsComplete);

                int coins = player.Items.ItemCount(1);
                Assert.True(player.Entities.GetEntity<EntityBoard>().Repair());
                EngineLoop.RunFrame(0.1f);
                // The repair costs 50 coins and finishing the Board quest pays 100.
                Assert.Equal(coins - 50 + 100, player.Items.ItemCount(1));
                Assert.True(player.Quests.IsComplete(QuestDatabase.Instance[0]));

                // The circus quest follows by itself and ends when both circus tasks are handed in.
                EntityCircus circus = player.Entities.GetEntity<EntityCircus>();
                // After the Board quest the first running main quest is the Circus.
                QuestActions stage = player.Quests.AllQuests[0].GetCurrents()[0].Active;
                Assert.True(circus.CompleteTask(circus.Tasks[0]));
                Assert.Equal(1, stage.GetObjectives()[0].Progress);
                int gems = player.Items.ItemCount(2);
                Assert.True(circus.CompleteTask(circus.Tasks[1]));
                // Handing in the second circus task finishes the Circus quest, pays 5 gems and
                // leaves no running main quest.
                Assert.Equal(gems + 5, player.Items.ItemCount(2));
                Assert.Empty(player.Quests.AllQuests[0].GetCurrents());
                Assert.Equal(new[] { "begin Board True", "complete Board", "begin Circus True", "progress", "progress", "complete Circus" }, events);
            }
            finally
            {
                CBQuestManager.OnQuestBegin -= begin;
                CBQuestManager.OnQuestComplete -= complete;
                CBQuestManager.OnQuestUpdateProgress -= progress;
            }
        }

        [Fact]
        public void SavingQuests()
        {
            // Building a complex id from quest id 5 and owner 2 and reading both back gives the
            // same values.
            Assert.Equal(196613, QuestInfo.MakeComplexID(5, 2));
            Assert.Equal(2, QuestInfo.GetOwnerID(196613));
            Assert.Equal(5, QuestInfo.GetQuestID(196613));

            Game.NewStart();
            Player player = Player.Current;
            player.Quests.QuestPendingBegin();
            player.Entities.GetEntity<EntityBoard>().Repair();
            EngineLoop.RunFrame(0.1f);
            EntityCircus circus = player.Entities.GetEntity<EntityCircus>();
            circus.CompleteTask(circus.Tasks[0]);
            // This order has the same ids, so after the reload it is found by the complex id
            // checked above; its time is 60 seconds ahead.
            QuestInfo order = new QuestInfo { ID = 5, OwnerID = 2, questGiver = 1, Type = QuestType.Citizen, time = Mimenia.SDK.Tools.Clocks.time + 60 };
            order.Tasks.Add(new QuestTask(new JsonObject { { "n", 3 }, { "c", 2 } }));
            order.Rewards.Add(new QuestReward(1, 10));
            player.Tasks.QuestBegin(order);
            player.Save(true, false);

            Game.Restart();
            player = Player.Current;
            QuestActionsOrder running = player.Quests.AllQuests[0].GetCurrents()[0];
            Assert.Equal("Circus", running.OwnerQuest.name);
            // Progress made before the save, one circus task, is still there after the restart.
            Assert.Equal(1, running.Active.GetObjectives()[0].Progress);
            QuestInfo saved = player.Tasks.ActiveQuests.Find(q => q.ComplexID == 196613);
            // The serialized keys are checked in order, so adding or moving a field breaks this
            // check.
            Assert.Equal(new[] { "id", "ow", "g", "t", "st", "tm", "task", "rew" }, new List<string>(saved.Serialize().Keys));
            Assert.Equal(QuestState.Active, saved.State);
            Assert.Equal(2, (int)saved.Tasks[0].Count);
            // An order not begun (state None) reads back as not begun.
            QuestInfo idle = new QuestInfo();
            // A default QuestInfo sent through JSON and back stays None rather than turning
            // Active.
            idle.Deserialize(JsonObject.FromJson(new QuestInfo().Serialize().ToJson()));
            Assert.Equal(QuestState.None, idle.State);
        }

        [Fact]
        public void GeneratedObjectiveSizes()
        {
            Game.NewStart();
            var garbage = new QuestLogicClearGarbage_Objective { MinAmount = 3, MaxAmount = 100, Koef = 0.5f };
            // MinAmount is above the number of garbage piles, so the size falls back to the piles
            // there are.
            garbage.OnGenerate();
            // Fewer clickable garbage piles on the map than MinAmount, so the size is what there is.
            Assert.Equal(Player.Current.Entities.GetEntities<EntityGarbage>().Count, garbage.GarbageCount);
            var job = new QuestLogicDoJob_Objective { MinAdd = 2, MaxAdd = 2, Koef = 1f };
            job.Generate(EntityDatabase.instance[11]);
            // MinAdd equals MaxAdd, so the added amount is fixed and the count is always 3.
            Assert.Equal(1 + 2, job.Count);

            // The money tree drops coins at every click (chance 1): the size is ceil(1 × Koef); with no tree, nothing drops.
            var drop = new QuestLogicGetDrop_Objective { Koef = 2.5f };
            drop.Generate(ItemDatabase.instance[1]);
            // ceil(1 × 2.5) = 3; with entity 80 destroyed there is no drop, so the size is 0.
            Assert.Equal(3, (int)drop.Target.Count);
            Player.Current.Entities.GetEntity(EntityDatabase.instance[80]).Destroy(true);
            drop.Generate(ItemDatabase.instance[1]);
            Assert.Equal(0, (int)drop.Target.Count);
        }

        [Fact]
        public void FeedQueueSpawnsItsGuestsOneAfterAnother()
        {
            Game.NewStart();
            Player player = Player.Current;
            EntityData baker = EntityDatabase.instance[62], fisher = EntityDatabase.instance[63];
            int gems = player.Items.ItemCount(2);
            QuestActionsOrder order = player.Quests.Begin(QuestDatabase.Instance[7]);
            // Only the first guest comes, with an order; the next waits till it is fed.
            EntityCitizen first = (EntityCitizen)Assert.Single(player.Entities.GetEntities(baker));
            Assert.True(first.IsWaitingForQuest);
            Assert.Empty(player.Entities.GetEntities(fisher));

            // Feeding the baker removes it, spawns the fisher at (6, 0, −4) and counts one
            // objective step.
            first.GetComponent<MapObject>().OnTap();
            Assert.Empty(player.Entities.GetEntities(baker));
            EntityCitizen second = (EntityCitizen)Assert.Single(player.Entities.GetEntities(fisher));
            Assert.Equal(new Vector3(6, 0, -4), second.ViewObjectPosition);
            Assert.Equal(1, order.Active.GetObjectives()[0].Progress);

            second.GetComponent<MapObject>().OnTap();
            Assert.Empty(player.Entities.GetEntities(fisher));
            Assert.True(player.Quests.IsComplete(QuestDatabase.Instance[7]));
            // Feeding the second guest finishes the quest and pays 3 gems.
            Assert.Equal(gems + 3, player.Items.ItemCount(2));
        }

        [Fact]
        public void FeedQueueGoesOnWithItsCurrentGuestAfterARestart()
        {
            Game.NewStart();
            Player.Current.Quests.Begin(QuestDatabase.Instance[7]);
            Player.Current.Entities.GetEntity(EntityDatabase.instance[62]).GetComponent<MapObject>().OnTap();
            Player.Current.Save(true, false);

            Game.Restart();
            Player player = Player.Current;
            // The baker was fed before the restart: the order comes with the fisher, and feeding him ends the quest.
            Assert.Empty(player.Entities.GetEntities(EntityDatabase.instance[62]));
            // Single also checks that exactly one fisher is waiting with an order after the
            // reload.
            EntityBase fisher = player.Entities.GetEntities(EntityDatabase.instance[63]).Single(_e => ((EntityCitizen)_e).IsWaitingForQuest);
            fisher.GetComponent<MapObject>().OnTap();
            Assert.True(player.Quests.IsComplete(QuestDatabase.Instance[7]));
        }

        [Fact]
        public void QuestWindowShowsObjectives()
        {
            Game.NewStart();
            Player.Current.Quests.QuestPendingBegin();
            Player.Current.Entities.GetEntity<EntityBoard>().Repair();
            EngineLoop.RunFrame(0.1f);
            QuestActionsOrder order = Player.Current.Quests.AllQuests[0].GetCurrents()[0];
            QuestsInterface.Show(order, true);
            QuestsInterface window = GUIManager.Instance.GetWindow<QuestsInterface>();
            Assert.True(window.IsOpened);
            QuestLine line = window.GetComponentInChildren<QuestLine>();
            Text[] texts = line.GetComponentsInChildren<Text>();
            // After the Board quest the Circus objective reads "0 / 2", and that text is enabled.
            Assert.Contains(texts, t => t.text == "0 / 2" && t.enabled);
        }

        [Fact]
        public void TaskBoard()
        {
            Game.NewStart();
            TaskDatabase tasks = TaskDatabase.instance;
            Assert.Equal("Board orders", tasks[2].name);
            Assert.Single(tasks.GetByCategory(QuestType.Citizen));
            Assert.Equal(new[] { "Circus acts" }, tasks.GetProducers(ItemDatabase.instance[40]).ConvertAll(t => t.name));

            Player player = Player.Current;
            EntityBoard board = player.Entities.GetEntity<EntityBoard>();
            EntityBoardView view = board.GetViewComponent<EntityBoardView>();
            // The board view's order markers stay hidden while the board is broken.
            Assert.False(view.tasks[0].gameObject.activeSelf);
            board.Repair();
            // Order 0 wants 3 wheat (5 held): ticked; order 1 wants ribbons: not.
            Assert.True(view.tasks[0].GetComponentInChildren<SpriteRenderer>().enabled);
            Assert.False(view.tasks[1].GetComponentInChildren<SpriteRenderer>().enabled);
            // Handing in order 0 takes 3 wheat, 5 to 2, and records the premade order as
            // completed.
            Assert.True(board.Complete(board.Tasks[0]));
            Assert.Equal(2, player.Items.ItemCount(3));
            Assert.True(player.Tasks.IsCompleted((PremadeQuest)board.Tasks[0]));
        }

        [Fact]
        public void EachObjectiveCountsItsDeedAndTheQuestPays()
        {
            Game.NewStart();
            Player player = Player.Current;
            var done = new List<string>();
            System.Action<QuestActionsOrder> complete = o => done.Add(o.OwnerQuest.name);
            CBQuestManager.OnQuestComplete += complete;
            try
            {
                for (int id = 2; id <= 6; id++) player.Quests.Begin(QuestDatabase.Instance[id]);
                List<QuestActionsOrder> side = player.Quests.AllQuests[1].GetCurrents();
                // Quests 2 to 6 begin as five side orders, all in AllQuests[1].
                Assert.Equal(5, side.Count);
                int coins = player.Items.ItemCount(1), gems = player.Items.ItemCount(2);

                // Build -1: one cottage more than at the start; a construction does not count till it is built.
                EntityBuilder builder = EntityBuilder.CreateStatic(EntityDatabase.instance[1], new Vector3(4, 0, 4), true);
                // The objective is one cottage short of done; the construction placed here does
                // not count until it is built.
                Assert.Equal(0, side[0].Active.GetObjectives()[0].MaxProgress - side[0].Active.GetObjectives()[0].Progress - 1);
                builder.BuildTimerComplete();
                // side is the live list of running orders, so once Builder ends, side[0] is the
                // Clicks order.
                Assert.Equal(new[] { "Builder" }, done);

                ClickerManager.ClickerGroup group = ClickerManager.Instance.temps[0];
                // A click in another clicker group leaves the objective alone; only group 0
                // counts, and the second click there finishes it.
                ClickerManager.Instance.DoClick(ClickerManager.Instance.temps[1], ClickerManager.Instance.temps[1].Clickers[0], null);
                ClickerManager.Instance.DoClick(group, group.Clickers[0], null);
                Assert.Equal(1, side[0].Active.GetObjectives()[0].Progress);
                ClickerManager.Instance.DoClick(group, group.Clickers[0], null);

                // Completing one Boat order and one Citizen order finishes the Neighbours quest.
                player.Tasks.QuestComplete(new QuestInfo { Type = QuestType.Boat }, false);
                player.Tasks.QuestComplete(new QuestInfo { Type = QuestType.Citizen }, false);

                HouseFenceBuilder.Instance.Build(player.Entities.GetEntities(EntityDatabase.instance[1])[0], EntityDatabase.instance[43]);

                // A test login lets FacebookLogin succeed, which finishes Friends; FB.LogOut in
                // finally undoes it.
                FB.LogInForTest("42");
                Mimenia.SDK.SocialPlatforms.SocialManager.FacebookLogin(null);
                Assert.Equal(new[] { "Builder", "Clicks", "Neighbours", "Fences", "Friends" }, done);
                Assert.Empty(side);
                // The five quests pay 40 + 20 + 30 + 10 + 5 + 5 = 110 coins and 1 + 2 = 3 gems in
                // all.
                Assert.Equal(coins + 40 + 20 + 30 + 10 + 5 + 5, player.Items.ItemCount(1));
                Assert.Equal(gems + 1 + 2, player.Items.ItemCount(2));
                Assert.True(player.Quests.IsComplete(QuestDatabase.Instance[5]));
            }
            finally
            {
                CBQuestManager.OnQuestComplete -= complete;
                FB.LogOut();
            }
        }

        [Fact]
        public void QuestBarAndPrompt()
        {
            Game.NewStart();
            Player player = Player.Current;
            // The pending board quest: its giver shows a second later and a tap begins it.
            Transform panel = UIQuestNotification.Instance.Panel;
            // The giver shows about a second after the start, so the run goes just past it.
            EngineLoop.Run(1.1f, 0.1f);
            Assert.Equal("Board", UIQuestNotification.Instance.Quest.name);
            Assert.Equal("Board giver", panel.GetChild(0).name);
            // Tapping the prompt hides it and begins the Board quest.
            UIQuestNotification.Instance.OnPointerClick(null);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Equal("Board", player.Quests.AllQuests[0].GetCurrents()[0].OwnerQuest.name);

            player.Quests.Begin(QuestDatabase.Instance[3]);
            EngineLoop.Run(5f, 0.5f);
            player.Quests.Begin(QuestDatabase.Instance[2]);
            UiActiveQuestButton[] buttons = UIActiveQuest.instance.GetComponentsInChildren<UiActiveQuestButton>();
            Assert.Equal(3, buttons.Length);
            GameObject Mark(UiActiveQuestButton _button, string _name) => _button.transform.Find(_name).gameObject;
            // A new quest's button shows indicatorNew; its first progress swaps this for
            // indicatorUpdate.
            Assert.True(Mark(buttons[1], "indicatorNew").activeSelf);
            ClickerManager.ClickerGroup group = ClickerManager.Instance.temps[0];
            ClickerManager.Instance.DoClick(group, group.Clickers[0], null);
            Assert.True(Mark(buttons[1], "indicatorUpdate").activeSelf);
            Assert.False(Mark(buttons[1], "indicatorNew").activeSelf);

            buttons[1].GetComponent<Button>().onClick.Invoke();
            QuestsInterface window = GUIManager.Instance.GetWindow<QuestsInterface>();
            Assert.True(window.IsOpened);
            // Opening the quest window hides the bar's first child, and closing it shows the child
            // again.
            Assert.False(UIActiveQuest.instance.transform.GetChild(0).gameObject.activeSelf);
            window.Close();
            Assert.True(UIActiveQuest.instance.transform.GetChild(0).gameObject.activeSelf);

            // The last click finishes the quest: its button goes after its hide animation.
            ClickerManager.Instance.DoClick(group, group.Clickers[0], null);
            // The run covers the button's hide animation, after which two buttons are left.
            EngineLoop.Run(3.5f, 0.5f);
            Assert.Equal(2, UIActiveQuest.instance.GetComponentsInChildren<UiActiveQuestButton>().Length);

            // An order's timer counts down to its next order.
            EntityBoard board = player.Entities.GetEntity<EntityBoard>();
            // The bar takes its orders from this static field, so the board is set before Init.
            UIOrdersInterface.questManager = board;
            UIQuestProgressBar bar = GameScene.Ui<UIQuestProgressBar>(UIActiveQuest.instance.gameObject, "Progress");
            Text time = GameScene.Ui<Text>(bar.gameObject, "Time");
            Slider slider = GameScene.Ui<Slider>(bar.gameObject, "Slider");
            // The bar's text, slider and button fields are set by name to objects built for this
            // test.
            foreach (var field in new (string, object)[] { ("timeText", time), ("priceText", GameScene.Ui<Text>(bar.gameObject, "Price")), ("slider", slider), ("speedUpButton", GameScene.Ui<Button>(bar.gameObject, "SpeedUp")) })
                Example.GameData.Set(bar, field.Item1, field.Item2);
            QuestInfo order = new QuestInfo { time = Mimenia.SDK.Tools.Clocks.time + 300 };
            // The order is due in 300 seconds; the slider starts at 0.5.
            bar.Init(order, 0);
            Assert.Equal(0.5f, slider.Value, 2);
            EngineLoop.Run(60.5f, 0.5f);
            // 300 − 60.5 leaves 239.5 seconds, which the bar shows as SecToTime(240).
            Assert.Equal(Mimenia.SDK.Tools.Clocks.SecToTime(240), time.text);
        }

        [Fact]
        public void APendingQuestWithoutAGiverShowsItsIcon()
        {
            Game.NewStart();
            QuestData board = QuestDatabase.Instance[0];
            // With no giver prefab, the prompt shows the quest's icon, found under the panel by
            // the sprite's name.
            board.GiverPrefab = null;
            board.icon = Bubbles.GetSprite(Icons.people);
            EngineLoop.Run(1.1f, 0.1f);
            Assert.Same(board.icon, UIQuestNotification.Instance.Panel.Find(board.icon.name).GetComponentInChildren<Image>(true).sprite);
        }
    }
}
