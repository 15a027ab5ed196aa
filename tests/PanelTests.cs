/*
 * Drives the interaction panels through their own methods: the first three tests open a panel on
 * an entity, drag onto a target with Game.Drag, run the loop and check the entity, the panel and
 * the player's items. The last two fill a hint bubble and the achievements window and read back
 * their texts. Window fetches a panel from GUIManager, and Place creates an entity of a data id at
 * a map position.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PanelTests
    {
        static T Window<T>() where T : WindowBase
        {
            return GUIManager.Instance.GetWindow<T>();
        }

        static T Place<T>(int _id, Vector3 _position) where T : EntityBase
        {
            // The cast throws if the entity created for that data is not a T.
            return (T)EntityBase.Create(EntityDatabase.instance[_id], _position);
        }


        [Fact]
        public void FeedPanel_FeedsThePenOnlyOnce_AndCollectsTheMilk()
        {
            Game.NewStart();
            Place<EntityYard>(13, new Vector3(8, 0, 8));
            var cow = Place<EntityAnimal>(14, new Vector3(8, 0, 9));
            EngineLoop.RunFrame(0.1f);
            var panel = Window<UIFeedAnimalInterface>();
            Assert.True(panel.Open(cow.Yard));

            Game.Drag(panel, 4, cow.ViewGameObject);
            Assert.True(cow.IsWorking());
            Assert.Equal(4, Player.Current.Items.ItemCount(3));
            // A busy cow has nothing to feed or collect: the panel closed itself.
            Assert.False(panel.IsOpened);

            // 41 seconds outlast the cow's work, so the panel opens on the cow again and the -1
            // drag collects one milk, item 4.
            EngineLoop.Run(41f);
            Assert.True(panel.Open(cow));
            Game.Drag(panel, -1, cow.ViewGameObject);
            Assert.Equal(1, Player.Current.Items.ItemCount(4));
        }

        [Fact]
        public void Factory_CollectsAWaitingDropInsteadOfOpening_AndStartsADroppedRecipe()
        {
            Game.NewStart();
            Player.Current.Items.AddItem(3, 10, null, StatisticTag.NONE);
            Player.Current.Items.AddItem(4, 5, null, StatisticTag.NONE);
            var bakery = (EntityProducer)Player.Current.Entities.GetEntity(EntityDatabase.instance[12]);
            var factory = Window<UIFactory>();
            Assert.True(factory.Open(bakery));
            // Opening the factory also opens the tap panel, and closing the factory closes it.
            Assert.True(Window<UITapTapPanel>().IsOpened);

            // Dropped anywhere on the map, the recipe goes to the factory.
            Game.Drag(factory, 5, new GameObject("Ground"));
            Assert.True(bakery.IsWorking());
            // The recipe's task slot shows its image once production has started.
            Assert.True(factory.TaskPanel.GetComponentsInChildren<TaskItem>()[0].transform.Find("Image").GetComponent<Image>().enabled);
            factory.Close();
            Assert.False(Window<UITapTapPanel>().IsOpened);

            EngineLoop.Run(61f);
            // After 61 seconds the bakery holds a finished drop: Open collects it, one bread (item
            // 5), and returns false without opening.
            Assert.False(factory.Open(bakery));
            Assert.False(factory.IsOpened);
            Assert.Equal(1, Player.Current.Items.ItemCount(5));
        }

        [Fact]
        public void ClearablePanel_WearsTheLogDownWhileDragged_AndClosesOnceItIsCleared()
        {
            Game.NewStart();
            var log = Place<EntityClearable>(90, new Vector3(-8, 0, 0));
            var parts = log.ViewGameObject.GetComponentsInChildren<ClearableObjectItem>();
            var panel = Window<UIClearableObject>();
            Assert.True(panel.Open(log));

            Game.Drag(panel, -1, parts[0].gameObject, 0.5f);
            // The drag's last argument wears the part down: 0.5 leaves its life between 0.4 and
            // 0.6, and the panel stays open.
            Assert.InRange(parts[0].Life, 0.4f, 0.6f);
            Assert.Equal(ClearableObjectItem.ClearState.Clearing, parts[0].State);
            Assert.True(panel.IsOpened);

            Game.Drag(panel, -1, parts[0].gameObject, 1f);
            Assert.Equal(ClearableObjectItem.ClearState.ClearingEnd, parts[0].State);
            // One cleared part is not enough: the log stays on the map until the second part is
            // cleared too.
            Assert.NotNull(Player.Current.Entities.GetEntity(EntityDatabase.instance[90]));

            Game.Drag(panel, -1, parts[1].gameObject, 1.1f);
            // Clearing the second part removes the log and closes the panel by itself.
            Assert.Null(Player.Current.Entities.GetEntity(EntityDatabase.instance[90]));
            Assert.False(panel.IsOpened);
        }

        [Fact]
        public void HouseHint_ShowsTheFirstRecipeProduct()
        {
            Game.NewStart();
            // The bubble is built by hand, so its icon and text fields are set by name through
            // Example.GameData.Set before Set is called.
            var hint = new GameObject("Hint").AddComponent<HouseHintBubble>();
            Text profit = new GameObject("Profit").AddComponent<Text>(), bonus = new GameObject("Bonus").AddComponent<Text>();
            Example.GameData.Set(hint, "icon", new GameObject("Icon").AddComponent<Image>());
            Example.GameData.Set(hint, "textProfit", profit);
            Example.GameData.Set(hint, "textBonus", bonus);
            hint.Set(Player.Current.Entities.GetEntity(EntityDatabase.instance[12]).ViewGameObject.GetComponent<EntityView>());
            Assert.Equal("1", profit.text);
            // The bakery, entity 12, shows a profit of 1 and a bonus of +0%; entity 11 shows a
            // profit of 2.
            Assert.Equal("+0%", bonus.text);

            hint.Set(Player.Current.Entities.GetEntity(EntityDatabase.instance[11]).ViewGameObject.GetComponent<EntityView>());
            Assert.Equal("2", profit.text);
        }

        [Fact]
        public void Achievements_OpenFromTheirLevel_ListReadyOnesFirst_AndTheBoardShowsTheReadyLevel()
        {
            Game.NewStart();
            var window = Window<UIAchievementInterface>();
            var button = GUIManager.Canvas.transform.Find("AchievementsButton").GetComponent<Button>();
            button.onClick.Invoke();
            Assert.False(window.IsOpened);
            // Below level 2 the button shows a floating message instead of opening the window.
            Assert.Equal("Achievements open at level 2", SoaringText.instance.GetComponentInChildren<Text>(true).text);

            Player.Current.level = 2;
            // Level 2 and one bread make an achievement ready, so the board on the map shows the
            // Bronze icon.
            Player.Current.Items.AddItem(5, 1, null, StatisticTag.NONE);
            var board = UnityEngine.Object.FindObjectsOfType<AchievementBubble>()[0].transform;
            Assert.Equal("Bronze", board.GetComponentInChildren<IconBubble>().GetComponentInChildren<SpriteRenderer>().sprite.name);

            button.onClick.Invoke();
            Assert.True(window.IsOpened);
            string Titles() => string.Join(", ", Array.ConvertAll(window.GetComponentsInChildren<AchievementLine>(), _l => _l.transform.Find("title").GetComponent<Text>().text));
            // Ready achievements are listed first, so Baker leads.
            Assert.Equal("Baker, Wheat grower, Dairy farmer", Titles());
            Assert.Equal("0/9", window.transform.Find("Done").GetComponent<Text>().text);

            int coins = Player.Current.Items.ItemCount(1);
            window.GetLine(AchievementManager.Instance.Achivements[2]).transform.Find("Take").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(coins + 40, Player.Current.Items.ItemCount(1));
            Assert.Equal("1/9", window.transform.Find("Done").GetComponent<Text>().text);
            // Taking the reward pays 40 coins, counts one as done and moves Baker to the end of
            // the list, and the board loses its icon.
            Assert.Equal("Wheat grower, Dairy farmer, Baker", Titles());
            Assert.Null(board.GetComponentInChildren<IconBubble>());
        }
    }
}
