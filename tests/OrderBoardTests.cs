/*
 * Drives the built scene through the static Game, EngineLoop and Player.Current helpers and checks
 * the order board, the circus, the quest bar and tutorial stages from the outside. Most tests
 * start with Game.NewStart and stop the scene's intro Tutorial. The Board and Window properties
 * look up the current player's board and orders window on every access. OpenBoard is the common
 * setup: it repairs the board, taps it and returns the window's order rows, which the tests then
 * press through child buttons found by name. Time moves only when a test calls EngineLoop.RunFrame
 * or EngineLoop.Run, so timers, animations and deferred quest steps run only at those points.
 */
using System.Linq;
using Example;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The order board, the quest bar and the tutorial lessons, played from the built scene.</summary>
    public class OrderBoardTests
    {
        /// <summary>
        /// Read again on each access rather than cached, so it follows the new Player.Current after
        /// Game.Restart, as AfterRestartsEachOrderIsThereOnce needs.
        /// </summary>
        static EntityBoard Board
        {
            get { return Player.Current.Entities.GetEntity<EntityBoard>(); }
        }

        static UIOrdersInterface Window
        {
            get { return GUIManager.Instance.GetWindow<UIOrdersInterface>(); }
        }

        /// <summary>A new start with the intro stopped and the board repaired; a tap opens its orders.</summary>
        static UIOrderRow[] OpenBoard()
        {
            Game.NewStart().GetComponentInChildren<Tutorial>().Stop();
            // The repair must succeed before the tap; on a broken board the same tap offers a
            // repair dialog instead of opening the orders, as
            // ATapOnTheBrokenBoardOffersItsRepairAndTheBoardQuestCompletes shows.
            Assert.True(Board.Repair());
            Game.Tap(Board.gameObject);
            Assert.True(Window.IsOpened);
            // In the tests below, index 0 is the order for three wheat and index 1 the order that
            // wants ribbons.
            return Window.GetComponentsInChildren<UIOrderRow>();
        }

        static Button RowButton(UIOrderRow _row, string _name)
        {
            // Transform.Find returns null for an unknown child name, so a renamed button shows up
            // as a NullReferenceException here rather than as a failed assertion.
            return _row.transform.Find(_name).GetComponent<Button>();
        }

        static void SpeedUp(UIOrderRow _row)
        {
            // The speed-up button lives under the row's "progress" part, which is shown only while
            // the row waits for its next order.
            _row.transform.Find("progress/speedUpButton").GetComponent<Button>().onClick.Invoke();
        }

        [Fact]
        public void TappingTheBoardOpensItsOrdersToHandInRejectAndSpeedUp()
        {
            UIOrderRow[] rows = OpenBoard();
            Player player = Player.Current;
            Assert.Equal(2, rows.Length);
            Assert.Equal("Wheat x3", rows[0].transform.Find("tasks").GetComponent<Text>().text);
            // The coin count is read first, so the later +60 check holds for any starting balance.
            int coins = player.Items.ItemCount(1);
            // Two ribbons are wanted and none held: refused.
            RowButton(rows[1], "completeButton").onClick.Invoke();
            Assert.Equal(QuestState.Active, Board.Tasks[1].State);
            // Handing in order 0 pays 60 coins and takes the 3 wheat it asks for: 5 held, 2 left.
            RowButton(rows[0], "completeButton").onClick.Invoke();
            Assert.Equal(coins + 60, player.Items.ItemCount(1));
            Assert.Equal(2, player.Items.ItemCount(3));
            // After a hand-in the row shows its progress part, the wait before a new order.
            Assert.True(rows[0].transform.Find("progress").gameObject.activeSelf);
            // Rejecting sets the order to None, takes it out of the player's active quests and
            // starts that row's wait, so the speed-up below has something to end.
            RowButton(rows[1], "rejectButton").onClick.Invoke();
            Assert.Equal(QuestState.None, Board.Tasks[1].State);
            Assert.DoesNotContain(Board.Tasks[1], player.Tasks.ActiveQuests);

            // The speed-up ends the wait at once: the order is Active again and the progress part
            // hides.
            SpeedUp(rows[1]);
            Assert.Equal(QuestState.Active, Board.Tasks[1].State);
            Assert.False(rows[1].transform.Find("progress").gameObject.activeSelf);
        }

        [Fact]
        public void ATapOnTheBrokenBoardOffersItsRepairAndTheBoardQuestCompletes()
        {
            Game.NewStart().GetComponentInChildren<Tutorial>().Stop();
            Player player = Player.Current;
            player.Quests.QuestPendingBegin();
            // Leaves exactly 49 coins, one short of the 50 the repair costs.
            player.Items.RemoveItem(1, player.Items.ItemCount(1) - 49, null, StatisticTag.NONE);
            Game.Tap(Board.gameObject);
            // The confirm accepts the repair offer; with 49 coins the board stays broken and no
            // coins are taken.
            Game.ConfirmDialog();
            Assert.False(Board.IsRepaired);
            Assert.Equal(49, player.Items.ItemCount(1));

            player.Items.AddItem(1, 1, null, StatisticTag.Reward);
            Game.Tap(Board.gameObject);
            Game.ConfirmDialog();
            Assert.True(Board.IsRepaired);
            // The board quest's completion and its 100-coin reward are only seen after a frame has
            // run.
            EngineLoop.RunFrame(0.1f);
            Assert.True(player.Quests.IsComplete(QuestDatabase.Instance[0]));
            // 50 coins, minus the 50 repair, plus the 100 reward, gives 100.
            Assert.Equal(100, player.Items.ItemCount(1));
        }

        [Fact]
        public void AnOrderRowShowsItsRewardItemsOnly()
        {
            UIOrderRow[] rows = OpenBoard();
            // Only the reward is listed here; the task text "Wheat x3" is in the separate "tasks"
            // child.
            Assert.Equal("Coins x60", rows[0].transform.Find("rewards").GetComponent<Text>().text);
        }

        [Fact]
        public void ASpeedUpTakesTheGemsItsRowShows()
        {
            UIOrderRow[] rows = OpenBoard();
            Player player = Player.Current;
            // Rejecting order 1 starts its wait, so the row shows a speed-up price of 10 gems.
            RowButton(rows[1], "rejectButton").onClick.Invoke();
            Assert.Equal("10", rows[1].transform.Find("progress/priceText").GetComponent<Text>().text);
            // Leaves 9 gems, one short of the price.
            player.Items.RemoveItem(2, player.Items.ItemCount(2) - 9, null, StatisticTag.NONE);
            SpeedUp(rows[1]);
            // The refused speed-up changes nothing: the order stays None, the 9 gems stay, and the
            // bank window opens.
            Assert.Equal(QuestState.None, Board.Tasks[1].State);
            Assert.Equal(9, player.Items.ItemCount(2));
            Assert.True(GUIManager.Instance.GetWindow<UIBank>().IsOpened);

            // With exactly 10 gems the speed-up goes through and takes all of them, leaving 0.
            player.Items.AddItem(2, 1, null, StatisticTag.Reward);
            SpeedUp(rows[1]);
            Assert.Equal(QuestState.Active, Board.Tasks[1].State);
            Assert.Equal(0, player.Items.ItemCount(2));
        }

        [Fact]
        public void TheCircusShowsABoxPerTaskAndATapHandsItIn()
        {
            Game.NewStart().GetComponentInChildren<Tutorial>().Stop();
            Player player = Player.Current;
            EntityCircus circus = player.Entities.GetEntity<EntityCircus>();
            EntityCircusBox[] boxes = circus.ViewObject.GetComponentsInChildren<EntityCircusBox>();
            // One box per circus task, in the same order as circus.Tasks.
            Assert.Equal(circus.Tasks, boxes.Select(_box => _box.Quest));
            // The second task wants a ribbon, which a new player has not: refused.
            Game.Tap(boxes[1].gameObject);
            Assert.False(circus.Tasks[1].IsComplete);
            // Handing in task 0 leaves 4 of a new player's 5 wheat.
            Game.Tap(boxes[0].gameObject);
            Assert.True(circus.Tasks[0].IsComplete);
            Assert.Equal(4, player.Items.ItemCount(3));

            // A clown of the circus with its view off while the show ends: back in view, it walks the show's route.
            GameObject look = new GameObject("Clown view");
            // The settings component carries both routes: NormalPath for the stroll and ShowPath
            // for the show.
            EntityCircusNPCSettings routes = look.AddComponent<EntityCircusNPCSettings>();
            routes.NormalPath = GameScene.Child(look, "Stroll").AddComponent<UnitPathMono>();
            routes.ShowPath = GameScene.Child(look, "Show").AddComponent<UnitPathMono>();
            // The prefab made from this object becomes the view of entity data 60, so each view
            // the clown creates carries these routes.
            EntityDatabase.instance[60].View = EngineLoop.MakePrefab(look);
            EntityBase clown = EntityBase.Create(EntityDatabase.instance[60], Vector3.zero, _behaviour: typeof(EntityCircusNPC));
            EngineLoop.RunFrame(0.1f);
            // The clown has no view while the show ends; the route has to be chosen when the view
            // comes back.
            clown.ViewObjectDestroy();
            // Granting the second task's items lets CompleteTask succeed without further play.
            player.Items.AddItems(circus.Tasks[1].Tasks.ToItems(), null, StatisticTag.NONE);
            Assert.True(circus.CompleteTask(circus.Tasks[1]));
            clown.ViewObjectCreate();
            // Assert.Same checks that the clown walks the very Path object of the show route, not
            // an equal copy.
            Assert.Same(clown.GetViewComponent<EntityCircusNPCSettings>().ShowPath.Path, ((EntityCustomer)clown).WalkPath);
        }

        [Fact]
        public void NewOrdersComeFromTheCategoryFormulas()
        {
            UIOrderRow[] rows = OpenBoard();
            RowButton(rows[0], "completeButton").onClick.Invoke();
            // Speeding up right after the hand-in brings a new order into slot 0 at once.
            SpeedUp(rows[0]);
            // The premades are on the board or done: the new order is made by the board's category settings,
            // paid by its currency reward's formula P * C.
            QuestInfo order = Board.Tasks[0];
            Assert.IsNotType<PremadeQuest>(order);
            Assert.Equal(QuestState.Active, order.State);
            Assert.Contains(order, Player.Current.Tasks.ActiveQuests);
            QuestTask task = Assert.Single(order.Tasks);
            // TaskPrice 50 + 25*(R*3+1) over one place of the item's price.
            Assert.InRange((int)task.Count, 75 / task.Data.BasicPrice, 150 / task.Data.BasicPrice + 1);
            // The single reward equals price times count, for example 5 × 20 = 100 coins.
            Assert.Equal(task.Data.BasicPrice * (int)task.Count, (int)Assert.Single(order.Rewards).Count);
            Assert.Equal(1, order.Rewards[0].id);
        }

        [Fact]
        public void AHandedInOrderIsNotPaidAgain()
        {
            UIOrderRow[] rows = OpenBoard();
            Player player = Player.Current;
            QuestInfo first = Board.Tasks[0];
            RowButton(rows[0], "completeButton").onClick.Invoke();
            // Ten more wheat rules out missing items as the reason for a refusal.
            player.Items.AddItem(3, 10, null, StatisticTag.Reward);
            int coins = player.Items.ItemCount(1);
            // Zeroing the time rules out the order's wait as well, so the refusals below can only
            // come from the order having been handed in already.
            first.time = 0;
            Assert.False(Board.Complete(first));
            Assert.False(player.Tasks.QuestComplete(first, true));
            Assert.Equal(coins, player.Items.ItemCount(1));
            // 2 wheat left after the hand-in plus the 10 added gives 12; nothing is taken a second
            // time.
            Assert.Equal(12, player.Items.ItemCount(3));
        }

        [Fact]
        public void AfterRestartsEachOrderIsThereOnce()
        {
            UIOrderRow[] rows = OpenBoard();
            RowButton(rows[0], "completeButton").onClick.Invoke();
            // The wait time set by the hand-in is kept, so it can be checked to survive reloading
            // unchanged.
            long wait = Board.Tasks[0].time;
            // Two save-and-restart rounds, each with 1.5 seconds of play, so any duplicate order
            // made on load would have two chances to appear.
            for (int i = 0; i < 2; i++)
            {
                Player.Current.Save(true, false);
                Game.Restart();
                EngineLoop.Run(1.5f);
            }
            Player player = Player.Current;
            // Only order 1 is active; order 0 stays Complete with its original wait and is not
            // added again.
            Assert.Single(player.Tasks.ActiveQuests);
            Assert.Equal(2, Board.Tasks.Count);
            Assert.Same(player.Tasks.ActiveQuests[0], Board.Tasks[1]);
            Assert.Equal(QuestState.Complete, Board.Tasks[0].State);
            Assert.Equal(wait, Board.Tasks[0].time);
        }

        [Fact]
        public void TheQuestBarShowsTheCircusRightAfterTheBoardsReward()
        {
            Game.NewStart().GetComponentInChildren<Tutorial>().Stop();
            EngineLoop.Run(5.5f, 0.5f);
            GUIManager.Instance.CloseAllWindows(true);
            Player.Current.Quests.QuestPendingBegin();
            // Before the repair, the bar's only quest is the pending Board quest.
            Assert.Equal("Board", UIActiveQuest.instance.GetComponentInChildren<UiActiveQuestButton>().QuestActionsOrder.OwnerQuest.name);
            Board.Repair();
            EngineLoop.RunFrame(0.1f);
            // A main window opens during the button's hide animation (the special offer comes at once once no
            // window is open) and is closed again.
            Game.Tap(Board.gameObject);
            Assert.True(Window.IsOpened);
            Window.Close();
            // The run lets the Board button's hide animation finish, so only one button is left to
            // check.
            EngineLoop.Run(3.5f, 0.1f);
            UiActiveQuestButton button = Assert.Single(UIActiveQuest.instance.GetComponentsInChildren<UiActiveQuestButton>());
            Assert.Equal("Circus", button.QuestActionsOrder.OwnerQuest.name);
        }

        [Fact]
        public void TheCircusRowReadsItsTextAndUpdatesOnEachTask()
        {
            // The intro tutorial is left running in this test.
            Game.NewStart();
            Player player = Player.Current;
            player.Quests.QuestPendingBegin();
            Board.Repair();
            EngineLoop.RunFrame(0.1f);
            int updates = 0;
            // Counts progress events; it is removed in finally, so the static event does not keep
            // calling into this test after it ends.
            System.Action<QuestActions, QuestLogic> progress = (a, l) => updates++;
            CBQuestManager.OnQuestUpdateProgress += progress;
            try
            {
                EntityCircus circus = player.Entities.GetEntity<EntityCircus>();
                Assert.True(circus.CompleteTask(circus.Tasks[0]));
                // One circus task handed in raises exactly one progress event.
                Assert.Equal(1, updates);
                QuestsInterface.Show(player.Quests.AllQuests[0].GetCurrents()[0], true);
                QuestLine line = GUIManager.Instance.GetWindow<QuestsInterface>().GetComponentInChildren<QuestLine>();
                Assert.Contains(line.GetComponentsInChildren<Text>(), t => t.text == "Complete the circus tasks");
            }
            finally
            {
                CBQuestManager.OnQuestUpdateProgress -= progress;
            }
        }

        [Fact]
        public void ACollectLessonWaitsForTheDrop()
        {
            GameObject scene = Game.NewStart();
            scene.GetComponentInChildren<Tutorial>().Stop();
            // The test tutorial gets three stages in order: one that adds the field as a target, a
            // collect stage, and a pause.
            Tutorial tutorial = GameScene.Child(scene, "Test tutorial").AddComponent<Tutorial>();
            EntityProducer field = Player.Current.Entities.GetEntities<EntityProducer>().First(e => e.EntityData.id == 11);
            GameScene.Stage<TutorialActionExecute>(tutorial).Action = () => tutorial.Targets.Add(field);
            var collect = GameScene.Stage<TutorialPrefabJobCollect>(tutorial);
            GameScene.Stage<TutorialActionPause>(tutorial);
            // The field's job is started before Begin, so the collect stage has a harvest to wait
            // for.
            field.StartJob();
            tutorial.Begin();

            // A window opened and closed while the field works.
            Board.Repair();
            Game.Tap(Board.gameObject);
            Window.Close();
            // Opening and closing a window does not move the tutorial past the collect stage, and
            // its floating element stays.
            Assert.Same(collect, tutorial.currentStage);
            Assert.True(FloatingGUI.DoesExists(tutorial));
            tutorial.Stop();
        }

        [Fact]
        public void AnArrowSetOnAUITargetShows()
        {
            GameObject scene = Game.NewStart();
            scene.GetComponentInChildren<Tutorial>().Stop();
            Tutorial tutorial = GameScene.Child(scene, "Test tutorial").AddComponent<Tutorial>();
            GameScene.Stage<TutorialActionExecute>(tutorial).Action = () => tutorial.Targets.Add(Board);
            // Sets the stage's "objectPath" field by name to the quest bar's path in the scene.
            GameData.Set(GameScene.Stage<TutorialActionSetUITarget>(tutorial), "objectPath", new[] { "Scene/GUI/Canvas/UIActiveQuest" });
            GameScene.Stage<TutorialActionArrow>(tutorial).ArrowMode = TutorialActionArrow.Mode.UI2Entity;
            GameScene.Stage<TutorialActionPause>(tutorial);
            tutorial.Begin();
            // The UI target is the quest bar object itself, and exactly one hand is shown on the
            // canvas.
            Assert.Same(UIActiveQuest.instance.gameObject, tutorial.UITargets.Single());
            Assert.Single(GUIManager.Canvas.GetComponentsInChildren<TutorialHand>());
            tutorial.Stop();
        }
    }
}
