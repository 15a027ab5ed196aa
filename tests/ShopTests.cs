/*
 * Tests of shop-side interface pieces: dialog parts built from item lists and progress bars, the
 * shop hint for an entity's recipes, interstitial ads shown on window close, and a tutorial stage
 * that starts a job. Every test starts from Game.NewStart and moves time forward with
 * EngineLoop.Run.
 */
using System.Linq;
using Example;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        [Fact]
        public void Dialog_ItemAndProgressParts_ShowTheirData_AndTheTimerFiresOnce()
        {
            Game.NewStart();
            var items = Player.Current.Items;
            int wheat = items.ItemCount(3);
            // Asking for 3 more wheat than the player holds makes the cell show the shortfall and
            // offer to buy it.
            var dialog = UIDialog.Show(new UIDialog.ItemListBuy("Needed", new[] { new Item(3, wheat + 3) }), new UIDialog.Progressbar(null, 3, 10));
            var cell = dialog.GetComponentInChildren<BuyItemPrefab>();
            var buy = cell.transform.Find("Buy");
            // The count reads held/needed, for example 5/8 with the 5 wheat of a fresh start.
            Assert.Equal(wheat + "/" + (wheat + 3), cell.transform.Find("Count").GetComponent<Text>().text);
            Assert.True(buy.gameObject.activeSelf);
            Assert.True(buy.Find("For currency").gameObject.activeSelf);
            Assert.Equal("3/10", dialog.GetComponentInChildren<UIDialogProgressbar>().FillText.text);
            // Pressing buy opens the bank window, which is closed again so the timer dialog below
            // starts from a clean screen.
            buy.GetComponent<Button>().onClick.Invoke();
            Assert.True(GUIManager.Instance.GetWindow<UIBank>().IsOpened);
            GUIManager.Instance.GetWindow<UIBank>().Close();

            int reached = 0;
            // The timer ends 120 s from now; running past that fires the callback once, and the
            // further 5 s must not fire it again.
            dialog = UIDialog.Show(new UIDialog.TimerProgressbar(null, Clocks.time + 120, 120, () => reached++, () => { }));
            EngineLoop.Run(121f);
            EngineLoop.Run(5f);
            Assert.Equal(1, reached);
        }

        [Fact]
        public void ShopHint_ListsTheRecipesOfTheEntity_AndASecondTapHidesIt()
        {
            GameObject scene = Game.NewStart();
            var hint = scene.GetComponentInChildren<ShopHint>(true);
            hint.Init(EntityDatabase.instance[12]);
            Assert.True(hint.gameObject.activeSelf);
            var icons = hint.GetComponentsInChildren<ItemPrefab>().Select(_cell => _cell.transform.Find("Icon").GetComponent<Image>().sprite).ToArray();
            // The hint shows one cell for each recipe of the entity, in recipe order, matched by
            // item icon.
            Assert.Equal(EntityDatabase.instance[12].GetSettings<ComponentJobQueueSettings>().RecipeList.Select(_r => _r.Item.Data.icon), icons);
            Assert.False(hint.transform.Find("Show related").gameObject.activeSelf);

            // A second Init for the same entity hides the hint, which has finished closing after 1
            // s.
            hint.Init(EntityDatabase.instance[12]);
            EngineLoop.Run(1f);
            Assert.False(hint.gameObject.activeSelf);
        }

        [Fact]
        public void InterstitialAd_ShowsWhenItsWindowCloses_FromItsLevel_AndAfterItsCooldown()
        {
            GameObject scene = Game.NewStart();
            EngineLoop.Run(6f);
            var bank = GUIManager.Instance.GetWindow<UIBank>();
            int shown = 0;
            // The ad object is held in a private field, so reflection reads it to count how often
            // it opens.
            var ad = (GoogleMobileAds.Api.InterstitialAd)typeof(InterstitialAdMimenia).GetField("interstitialAd", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(scene.GetComponentInChildren<InterstitialAdMimenia>());
            ad.OnAdOpening += (_s, _e) => shown++;

            // At the starting level, closing a window does not show an ad.
            bank.Open();
            bank.Close();
            Assert.Equal(0, shown);

            Player.Current.level = 2;
            // Level 2 and 601 s are enough: the next window close shows the ad.
            EngineLoop.Run(601f);
            bank.Open();
            bank.Close();
            Assert.Equal(1, shown);

            // 6 s later the cooldown is still running, so the count stays at 1.
            EngineLoop.Run(6f);
            bank.Open();
            bank.Close();
            Assert.Equal(1, shown);
        }

        [Fact]
        public void TutorialPrefabJobStart_TopsUpTheRecipe_AndCompletesWhenTheJobStarts()
        {
            GameObject scene = Game.NewStart();
            // The intro tutorial is stopped so that it does not hold the stages of the tutorial
            // built here.
            scene.GetComponentInChildren<Tutorial>().Stop();
            var tutorial = GameScene.Child(scene, "Test tutorial").AddComponent<Tutorial>();
            var bakery = Player.Current.Entities.GetEntities<EntityProducer>().First(_e => _e.EntityData.id == 12);
            var bread = ItemDatabase.instance[5];
            // The first stage adds the bakery as a target for the job-start stage that follows.
            GameScene.Stage<TutorialActionExecute>(tutorial).Action = () => tutorial.Targets.Add(bakery);
            var stage = GameScene.Stage<TutorialPrefabJobStart>(tutorial);
            stage.Item = bread;
            // AddLacking tops up the recipe's components, so the player can start the job without
            // having gathered them.
            stage.AddLacking = true;
            var pause = GameScene.Stage<TutorialActionPause>(tutorial);
            tutorial.Begin();

            var recipe = bread.GetRecipe(bakery);
            Assert.All(recipe.Components, _c => Assert.True(Player.Current.Items.ItemCount(_c.id) >= (int)_c.Count));
            // The tutorial waits on the job-start stage until a job is actually added.
            Assert.Same(stage, tutorial.currentStage);

            Assert.NotNull(bakery.GetData<ComponentJobQueueData>().AddJob(recipe));
            // A started job completes the stage and moves the tutorial on to the pause stage.
            Assert.Same(pause, tutorial.currentStage);
        }
    }
}
