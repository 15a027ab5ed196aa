/*
 * Exercises taps on zones after a fresh start. The tests cover the terms dialog, a confirm that
 * pays and starts a timed unlock, a second zone held back by a residents requirement, and an
 * unlock in progress that is saved and restored along with its mower entity. DialogTexts asserts
 * that a dialog is open and collects its texts for the checks.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ZoneTapTests
    {
        /// <summary>
        /// Fails the test if the dialog is closed; otherwise returns the text of every Text under
        /// it.
        /// </summary>
        static string[] DialogTexts()
        {
            UIDialog dialog = GUIManager.Instance.GetWindow<UIDialog>();
            Assert.True(dialog.IsOpened);
            return Array.ConvertAll(dialog.GetComponentsInChildren<Text>(), _t => _t.text);
        }

        [Fact]
        public void ATapOnTheMeadowShowsItsTermsAndTheButtonUnlocksIt()
        {
            Game.NewStart();
            Area meadow = AreaManager.instance[1];
            int coins = Player.Current.Items.ItemCount(1);
            Game.Tap(meadow.gameObject);
            Assert.Contains("Opens in 1m 00s", DialogTexts());
            // A tap only shows the terms, so UnlockFinishTime stays 0 until the button is pressed.
            Assert.Equal(0, meadow.UnlockFinishTime);

            Game.ConfirmDialog();
            // Confirming must take 100 from the count of item 1 read before the tap and close the
            // dialog.
            Assert.Equal(coins - 100, Player.Current.Items.ItemCount(1));
            Assert.False(GUIManager.Instance.GetWindow<UIDialog>().IsOpened);
            // Running 61 s covers the 1m 00s timer that the terms showed.
            EngineLoop.Run(61f, 1f);
            Assert.True(meadow.Unlocked);
        }

        [Fact]
        public void TheSecondZoneOpensOnceItsHouseIsBuilt_NotWhileItIsAConstruction()
        {
            GameObject scene = Game.NewStart();
            scene.GetComponentInChildren<Tutorial>().Stop();
            AreaManager.instance[1].Set(true, true);
            Area field = AreaManager.instance[2];
            scene.GetComponentInChildren<ShopButton>(true).Button.onClick.Invoke();
            // Buys entity 10 from the shop, so the tap that follows happens while it is still a
            // construction and the dialog shows only the residents requirement.
            Array.Find(GUIManager.Instance.GetWindow<ShopWindow>().GetComponentsInChildren<ItemPrefab>(), _cell => _cell.Entry == EntityDatabase.instance[10]).GetComponent<Button>().onClick.Invoke();
            Game.Tap(field.gameObject);
            Assert.Equal(new[] { "Needs 50 residents" }, DialogTexts());
            GUIManager.Instance.GetWindow<UIDialog>().Close();

            // After 61 s the build is finished, so the next tap shows terms, and confirming sets a
            // finish time above 0.
            EngineLoop.Run(61f, 1f);
            Game.Tap(field.gameObject);
            Game.ConfirmDialog();
            Assert.True(field.UnlockFinishTime > 0);
        }

        [Fact]
        public void TheMowerComesBackWhenAnUnlockInProgressIsRestored()
        {
            Game.NewStart();
            Assert.True(AreaManager.instance[1].Unlock());
            // Saving before Restart puts the unlock in progress into the data that the restart
            // loads.
            Player.Current.Save(true, false);

            Game.Restart();
            EntityMower mower = Player.Current.Entities.GetEntity<EntityMower>();
            Assert.NotNull(mower);
            Assert.Same(AreaManager.instance[1], mower.Area);
            // The restore must yield exactly one mower, tied to zone 1, and that mower must be
            // gone once the 61 s unlock ends.
            Assert.Single(Player.Current.Entities.GetEntities<EntityMower>());
            EngineLoop.Run(61f, 1f);
            Assert.Null(Player.Current.Entities.GetEntity<EntityMower>());
        }
    }
}
