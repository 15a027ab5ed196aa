/*
 * Uses up the first clicker group, lets 600 seconds pass, then shows the started quest in the
 * quests window and taps its Info button to check the floating text that says when the helpers
 * come back.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ClickerTimerTests
    {
        [Fact]
        public void TheClickerQuestsShowTellsWhenTheUsedUpClickersComeBack()
        {
            Game.NewStart();
            ClickerManager.PrefabGroup group = ClickerManager.Instance.temps[0];
            group.Usages = group.Limit;
            EngineLoop.Run(600f, 1f);
            Player.Current.Quests.Begin(QuestDatabase.Instance[3]);
            QuestActionsOrder order = Player.Current.Quests.AllQuests[1].GetCurrents()[0];
            try
            {
                QuestsInterface.Show(order, true);
                QuestLine line = GUIManager.Instance.GetWindow<QuestsInterface>().GetComponentInChildren<QuestLine>();

                line.transform.Find("Info").GetComponent<Button>().onClick.Invoke();
                // Ten of the minutes have already run, which leaves the 50 that the label shows.
                EngineLoop.RunFrame(0.1f);
                Text label = SoaringText.instance.GetComponentInChildren<Text>();
                Assert.Equal("The helpers come back in 50m 00s", label.text);
                Assert.True(label.gameObject.activeInHierarchy);
            }
            finally
            {
                // The quest's click counter hangs on a static event: the quest ends so that it leaves the later tests.
                order.Active.GetObjectives()[0].Logic.Abandon();
            }
        }
    }
}
