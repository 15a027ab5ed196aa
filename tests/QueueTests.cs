/*
 * Tests of a producer's job queue through the factory window: buying extra queue slots with gems,
 * and filling them with dragged recipes. Bakery looks up the producer for entity 12 on each
 * access, so it stays valid after Game.Restart. Away saves the game, then moves the clocks forward
 * with the engine reset, so queued jobs go on finishing as if the game were closed.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class QueueTests
    {
        static EntityProducer Bakery
        {
            // Fetched again on every use, since Game.Restart replaces the player and its entities.
            get { return (EntityProducer)Player.Current.Entities.GetEntity(EntityDatabase.instance[12]); }
        }

        /// <summary>The game saved and closed for _seconds: the world goes while the device's clock runs on.</summary>
        static void Away(float _seconds)
        {
            Player.Current.Save(true, false);
            // Resetting the loop before running marks the gap that follows as time spent away.
            EngineLoop.Reset();
            int closed = Clocks.time;
            // The loop runs in 1 s steps, and Clocks.time must advance by the whole number of
            // seconds.
            EngineLoop.Run(_seconds, 1f);
            Assert.Equal(closed + (int)_seconds, Clocks.time);
        }

        [Fact]
        public void TheFactoryPanelSellsQueueSlotsUpToTheMaximumAtTheFormulasPrice()
        {
            Game.NewStart();
            UIFactory factory = GUIManager.Instance.GetWindow<UIFactory>();
            Assert.True(factory.Open(Bakery));
            TaskItem[] cells = factory.TaskPanel.GetComponentsInChildren<TaskItem>();
            Assert.Equal(5, cells.Length);
            // Cells 3 and 4 are the slots for sale, priced 10 and 20 gems.
            Assert.Equal("10", cells[3].transform.Find("priceText").GetComponent<Text>().text);
            Assert.Equal("20", cells[4].transform.Find("priceText").GetComponent<Text>().text);
            int gems = Player.Current.Items.ItemCount(2);

            // Buying cell 3 takes its 10 gems and raises the queue slots to 3.
            cells[3].transform.Find("Buy").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(gems - 10, Player.Current.Items.ItemCount(2));
            Assert.Equal(3, Bakery.jobs.GetQueueSlots());
            // The cells are read again after the purchase, because the panel rebuilds them.
            cells = factory.TaskPanel.GetComponentsInChildren<TaskItem>();
            Assert.False(cells[3].transform.Find("Buy").gameObject.activeSelf);
            // The next slot keeps its own price of 20 and does not change after the first
            // purchase.
            Assert.Equal("20", cells[4].transform.Find("priceText").GetComponent<Text>().text);

            Game.Restart();
            // The bought slot is part of the saved state.
            Assert.Equal(3, Bakery.jobs.GetQueueSlots());
        }

        [Fact]
        public void DraggedBreadsQueueUpToTheBoughtSlots_AndFollowEachOtherWhileTheGameIsClosed()
        {
            Game.NewStart();
            // 10 gems at start plus 20 added is exactly the 10 + 20 needed for both slots.
            Player.Current.Items.AddItem(2, 20, null, StatisticTag.NONE);
            Player.Current.Items.AddItem(3, 5, null, StatisticTag.NONE);
            Player.Current.Items.AddItem(4, 5, null, StatisticTag.NONE);
            UIFactory factory = GUIManager.Instance.GetWindow<UIFactory>();
            Assert.True(factory.Open(Bakery));
            // Buying cells 3 and 4 in order brings the queue to 4 slots.
            for (int cell = 3; cell < 5; cell++) factory.TaskPanel.GetComponentsInChildren<TaskItem>()[cell].transform.Find("Buy").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(4, Bakery.jobs.GetQueueSlots());

            // Five drags of item 5 give only 4 jobs, because the fifth finds no free slot.
            for (int i = 0; i < 5; i++) Game.Drag(factory, 5, new GameObject("Ground"));
            Assert.Equal(4, Bakery.jobs.GetJobs().Count);
            // The four jobs take two of item 3 each: 5 at start plus 5 added, less 8, leaves 2.
            Assert.Equal(2, Player.Current.Items.ItemCount(3));
            factory.Close();
            // The window is closed before leaving, and all four jobs finish during the 245 s away
            // plus the 4 s run after the restart.
            Away(245f);

            Game.Restart();
            EngineLoop.Run(4f, 1f);
            Assert.Equal(4, Bakery.jobs.GetDrop().Length);
            // With four drops waiting, Open returns false for the producer.
            Assert.False(GUIManager.Instance.GetWindow<UIFactory>().Open(Bakery));
            Assert.Equal(4, Player.Current.Items.ItemCount(5));
        }
    }
}
