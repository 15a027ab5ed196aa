using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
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
                Assert.Equal(coins - 50 + 100, player.Items.ItemCount(1));
                Assert.True(player.Quests.IsComplete(QuestDatabase.Instance[0]));

                // The circus quest follows by itself and ends when both circus tasks are handed in.
                EntityCircus circus = player.Entities.GetEntity<EntityCircus>();
                QuestActions stage = player.Quests.AllQuests[0].GetCurrents()[0].Active;
                Assert.True(circus.CompleteTask(circus.Tasks[0]));
                Assert.Equal(1, stage.GetObjectives()[0].Progress);
                int gems = player.Items.ItemCount(2);
                Assert.True(circus.CompleteTask(circus.Tasks[1]));
                Assert.Equal(gems + 5, player.Items.ItemCount(2));
                Assert.Empty(player.Quests.AllQuests[0].GetCurrents());
                Assert.Equal(new[] { "begin Board True", "complete Board", "begin Circus True", "complete Circus" }, events);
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
            QuestInfo order = new QuestInfo { ID = 5, OwnerID = 2, questGiver = 1, Type = QuestType.Citizen, time = Mimenia.SDK.Tools.Clocks.time + 60 };
            order.Tasks.Add(new QuestTask(new JsonObject { { "n", 3 }, { "c", 2 } }));
            order.Rewards.Add(new QuestReward(1, 10));
            player.Tasks.QuestBegin(order);
            player.Save(true, false);

            Game.Restart();
            player = Player.Current;
            QuestActionsOrder running = player.Quests.AllQuests[0].GetCurrents()[0];
            Assert.Equal("Circus", running.OwnerQuest.name);
            Assert.Equal(1, running.Active.GetObjectives()[0].Progress);
            QuestInfo saved = player.Tasks.ActiveQuests.Find(q => q.ComplexID == 196613);
            Assert.Equal(new[] { "id", "ow", "g", "t", "st", "tm", "task", "rew" }, new List<string>(saved.Serialize().Keys));
            Assert.Equal(QuestState.Active, saved.State);
            Assert.Equal(2, (int)saved.Tasks[0].Count);
        }

        [Fact]
        public void GeneratedObjectiveSizes()
        {
            Game.NewStart();
            var garbage = new QuestLogicClearGarbage_Objective { MinAmount = 3, MaxAmount = 100, Koef = 0.5f };
            garbage.OnGenerate();
            // Fewer clickable garbage piles on the map than MinAmount, so the size is what there is.
            Assert.Equal(Player.Current.Entities.GetEntities<EntityGarbage>().Count, garbage.GarbageCount);
            var job = new QuestLogicDoJob_Objective { MinAdd = 2, MaxAdd = 2, Koef = 1f };
            job.Generate(EntityDatabase.instance[11]);
            Assert.Equal(1 + 2, job.Count);
            job.Generate(EntityCategory.House);
            Assert.Equal(1 + 2, job.Count);
            var saved = new QuestLogicDoJob_Objective();
            saved.Deserialize(job.Serialize());
            Assert.Equal(3, saved.Count);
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
            Assert.False(view.tasks[0].gameObject.activeSelf);
            board.Repair();
            // Order 0 wants 3 wheat (5 held): ticked; order 1 wants ribbons: not.
            Assert.True(view.tasks[0].GetComponentInChildren<SpriteRenderer>().enabled);
            Assert.False(view.tasks[1].GetComponentInChildren<SpriteRenderer>().enabled);
            Assert.True(board.Complete(board.Tasks[0]));
            Assert.Equal(2, player.Items.ItemCount(3));
            Assert.True(player.Tasks.IsCompleted((PremadeQuest)board.Tasks[0]));
        }
    }
}
