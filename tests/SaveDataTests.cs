/*
 * Tests of the player's custom save data, game version updates, and global data kept apart from
 * per-player data. SerializationSubscribe ties a key to a getter that runs on save and a loader
 * that runs on load. Subscriptions are static, so each test removes its own in a finally block.
 * VersionTests build version reactors on a scene after a save, then set Application.version to
 * 1.2.0, so the next frame sees an update to handle.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Plugins;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveDataTests
    {
        [Fact]
        public void SubscribedCustomDataIsSavedAndGivenBackOnLoad()
        {
            Game.NewStart();
            int score = 7;
            var loaded = new List<object>();
            // The first subscription under a key succeeds, and its loader is called at once with
            // 0L because nothing is stored yet.
            Assert.True(PlayerData.SerializationSubscribe<long>("score", _p => score, (_p, _v) => loaded.Add(_v)));
            try
            {
                // A second subscription to the same key is refused, and its loader is not called.
                Assert.False(PlayerData.SerializationSubscribe<long>("score", _p => 0, null));
                Assert.Equal(new object[] { 0L }, loaded);
                Player.Current.Save(true, false);
                // Saving calls the getter, so the stored value is 7.
                Assert.Equal(7L, PlayerData.Get<long>("score"));

                score = 9;
                // Passing true calls the getter now and reads 9, while the saved copy still holds
                // 7.
                Assert.Equal(9L, PlayerData.Get<long>("score", true));
                Game.Restart();
                // Loading gives the saved 7 to the loader, not the later 9.
                Assert.Equal(7L, loaded[loaded.Count - 1]);
                PlayerData.ClearData("score");
                // After ClearData the key reads as the default, 0.
                Assert.Equal(0L, PlayerData.Get<long>("score"));
            }
            finally
            {
                PlayerData.SerializationUnsubscribe("score");
            }
        }

        [Fact]
        public void LeavingTheGameSavesIt_OnAPauseAndOnQuit()
        {
            Game.NewStart();
            Player.Current.Items.AddItem(40, 5, null, StatisticTag.NONE);
            // Pausing the loop saves, so the 5 items survive the restart without an explicit Save.
            EngineLoop.Pause(true);
            Game.Restart();
            Assert.Equal(5, Player.Current.Items.ItemCount(40));

            Player.Current.Items.AddItem(40, 3, null, StatisticTag.NONE);
            // Quitting saves as well, bringing the total to 5 + 3 = 8.
            EngineLoop.Quit();
            Game.Restart();
            Assert.Equal(8, Player.Current.Items.ItemCount(40));
        }

        [Fact]
        public void GlobalDataGoesToItsOwnKey_EvenWhenAPlayerKeyHasTheSameName()
        {
            Game.NewStart();
            // Global data lives on the device across players, so it is emptied first so that
            // earlier tests leave nothing in it.
            PlayerData.ClearGlobalData();
            // This per-player key has the same name as the global one below, and the global entry
            // must not take its value.
            PlayerData.SerializationSubscribe<long>("shared", _p => 1, null);
            try
            {
                PlayerData.GlobalSerializationSubscribe<string>("shared", () => "device");
                PlayerData.SetGlobal("sound", "off");
                Player.Current.Save(true, false);
                // Global data is written as JSON under its own PlayerPrefs key, separate from the
                // player's save.
                JsonObject global = JsonObject.FromJson(PlayerPrefs.GetString("cdt_global"));
                Assert.Equal("off", global["sound"]);
                Assert.Equal("device", global["shared"]);
            }
            finally
            {
                PlayerData.SerializationUnsubscribe("shared");
                PlayerData.GlobalSerializationUnsubscribe("shared");
            }
        }
    }

    public class VersionTests
    {
        private class Pack : VCPackBase
        {
        }

        private class Reactor : VCReactor
        {
            /// <summary>
            /// Counts version changes, so the test can tell a reactor that ran from one that was
            /// skipped.
            /// </summary>
            public int Calls;

            protected override void OnVersionChanged(Player _player)
            {
                Calls++;
            }
        }

        private class PackReactor : VCReactor<Pack>
        {
            /// <summary>
            /// Records the target version of each pack that was applied, in the order they were
            /// applied.
            /// </summary>
            public readonly List<GameVersion> Applied = new List<GameVersion>();

            protected override void ApplyPack(Player _player, Pack _pack)
            {
                Applied.Add(_pack.UpdateTo);
            }
        }

        [Fact]
        public void AnUpdateRunsTheReactorsAndThePacksThatItCrossed()
        {
            Game.NewStart();
            Player.Current.Save(true, false);
            // Changing the version after the save makes the next frame see an update to 1.2.0.
            Application.version = "1.2.0";
            GameObject scene = Example.GameScene.Build();
            Reactor crossed = scene.AddComponent<Reactor>();
            // 1.1 lies between the saved version and 1.2.0, so this reactor is expected to run
            // once.
            crossed.TargetVersion = new GameVersion(1, 1);
            Reactor ahead = scene.AddComponent<Reactor>();
            // 1.3 is beyond the running version, so this reactor must not run.
            ahead.TargetVersion = new GameVersion(1, 3);
            PackReactor packs = scene.AddComponent<PackReactor>();
            // The assertions expect only the 1.2 pack: the 1.0 pack is not newer than the saved
            // version, and the 1.3 pack is beyond 1.2.0.
            packs.Packs = new[] { new Pack { UpdateTo = new GameVersion(1, 0) }, new Pack { UpdateTo = new GameVersion(1, 2) }, new Pack { UpdateTo = new GameVersion(1, 3) } };
            EngineLoop.RunFrame(0.1f);

            Assert.Equal(1, crossed.Calls);
            Assert.Equal(0, ahead.Calls);
            Assert.Equal(new[] { new GameVersion(1, 2) }, packs.Applied);

            Player.Current.Save(true, false);
            Game.Restart();
            // The version stored with the save moves to the one the update reached.
            Assert.Equal(new GameVersion(1, 2), Player.Current.VersionLoaded);
        }
    }
}
