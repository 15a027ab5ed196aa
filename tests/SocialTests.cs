/*
 * Tests of social and platform features: Facebook login and posting, the level-up window, visiting
 * friends, start-up services, browser pause messages and the super friendly button. Part finds a
 * named component in an object's children, inactive ones included, and Logged collects engine log
 * lines produced during an action. Static events, login state, the time scale and Firebase status
 * are all put back in finally blocks so that later tests do not see them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Facebook.Unity;
using Firebase;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SocialTests
    {
        /// <summary>The part of a scene object with this name.</summary>
        static T Part<T>(Component _owner, string _name) where T : Component
        {
            // First throws when no child has that name, so a missing part fails the test at this
            // point.
            return _owner.GetComponentsInChildren<T>(true).First(_part => _part.name == _name);
        }

        /// <summary>Runs _action and gives what it logged.</summary>
        static List<string> Logged(System.Action _action)
        {
            var lines = new List<string>();
            // Each line reads "Type: text", for example "Log: FB.API POST /me/feed".
            Application.LogCallback log = (_text, _stack, _type) => lines.Add(_type + ": " + _text);
            Application.logMessageReceived += log;
            // The handler is removed even when the action throws, so later log lines are not
            // collected into this list.
            try { _action(); }
            finally { Application.logMessageReceived -= log; }
            return lines;
        }

        [Fact]
        public void FacebookLogin_LoggedOutShowsTheButton_LoggedInTheLevelUpWindowPosts()
        {
            FB.LogOut();
            Game.NewStart();
            var answers = new List<bool>();
            System.Action<bool> onLogin = answers.Add;
            SocialManager.OnLogin += onLogin;
            try
            {
                Player.Current.LevelUp();
                var window = GUIManager.Instance.GetWindow<UILevelUpInterface>();
                var login = Part<Button>(window, "Facebook login");
                var share = Part<CheckBoxButton>(window, "CheckBox");
                // While logged out, a press on login leaves the button shown and reports false
                // through OnLogin.
                login.onClick.Invoke();
                Assert.True(login.gameObject.activeSelf);
                // The share checkbox's parent stays hidden while logged out, and taking the reward
                // posts nothing.
                Assert.False(share.transform.parent.gameObject.activeSelf);
                Assert.DoesNotContain("Log: FB.API POST /me/feed", Logged(() => Part<Button>(window, "Take").onClick.Invoke()));

                // The player signs in on the stand-in's page, from the settings window.
                var settings = GUIManager.Instance.OpenWindow<UISettingsInterface>();
                var settingsLogin = Part<Button>(settings, "Facebook login");
                Assert.True(settingsLogin.gameObject.activeSelf);
                // A quest whose objective is the Facebook login completes on it.
                GameObject holder = new GameObject("FB quest");
                // A quest with one action holding a Facebook-connect stage, placed under a holder
                // with an action order.
                QuestActions act = new GameObject("Stage").AddComponent<QuestActions>();
                act.transform.SetParent(holder.transform);
                act.Stages.Add(act.gameObject.AddComponent<QuestLogicFBConnect>());
                holder.AddComponent<QuestActionsOrder>().Acts.Add(act);
                var quest = ScriptableObject.CreateInstance<QuestData>();
                quest.id = 99;
                quest.Reward = new[] { new Item(2, 3) };
                // The holder is turned into a prefab and set on the quest's private "holder"
                // field, and the quest is begun with a reward of 3 of item 2.
                Example.GameData.Set(quest, "holder", EngineLoop.MakePrefab(holder));
                Player.Current.Quests.Begin(quest);
                int gems = Player.Current.Items.ItemCount(2);
                Assert.False(Player.Current.Quests.IsComplete(quest));

                FB.LogInForTest("42");
                // Once login succeeds, the same press completes the quest and pays its reward.
                settingsLogin.onClick.Invoke();
                Assert.True(Player.Current.Quests.IsComplete(quest));
                Assert.Equal(gems + 3, Player.Current.Items.ItemCount(2));
                // The first press answered false and this one answers true.
                Assert.Equal(new[] { false, true }, answers);
                Assert.Equal("42", SocialManager.id);
                Assert.False(settingsLogin.gameObject.activeSelf);
                settings.Close();

                // A second level-up window, opened while logged in, hides the login button and has
                // sharing checked, so taking the reward posts to the feed.
                Player.Current.LevelUp();
                Assert.False(login.gameObject.activeSelf);
                Assert.True(share.Active);
                Assert.Contains("Log: FB.API POST /me/feed", Logged(() => Part<Button>(window, "Take").onClick.Invoke()));
            }
            finally
            {
                SocialManager.OnLogin -= onLogin;
                FB.LogOut();
            }
        }

        [Fact]
        public void LevelUp_OpensTheWindowWithRewardAndNews_ClosingAppliesTheRewardEffects()
        {
            Game.NewStart();
            // The effects of a level-up in an earlier test wait in a static stack: they go first.
            PlayerExperience.ApplyRewardEffects();
            var effects = new List<string>();
            // Each effect is recorded as id x count, so "1x100" is 100 of item 1.
            System.Action<Player, int, int, GameObject, DisplayType, bool> onEffect = (_p, _id, _count, _o, _t, _f) => effects.Add(_id + "x" + _count);
            PlayerItems.ItemUpdatedEventEndGlobal += onEffect;
            try
            {
                Player.Current.LevelUp();
                var window = GUIManager.Instance.GetWindow<UILevelUpInterface>();
                Assert.True(window.IsOpened);
                Assert.Equal("2", Part<Text>(window, "Level").text);
                string Shown(string _list) => string.Join(", ", Part<GUIList>(window, _list).GetComponentsInChildren<ItemPrefab>()
                    .Select(_cell => _cell.Entry.name + " " + _cell.GetComponentsInChildren<Text>().First().text));
                // Each cell shows the entry name followed by its first text, which for rewards is
                // the amount.
                Assert.Equal("Coins 100, Gems 2", Shown("rewardItems"));
                // Milk opens at level 2 too, but default-category recipes are not listed.
                Assert.Contains("Cow pen New, Cow New", Shown("newItemPanel"));
                // The reward has not been applied yet; its effects wait until the window is
                // closed.
                Assert.DoesNotContain("1x100", effects);

                // Pressing Take closes the window and applies both reward effects.
                Part<Button>(window, "Take").onClick.Invoke();
                Assert.Contains("1x100", effects);
                Assert.Contains("2x2", effects);
            }
            finally
            {
                PlayerItems.ItemUpdatedEventEndGlobal -= onEffect;
            }
        }

        [Fact]
        public void VisitingAFriend_ShowsTheHeader_ReturningHomeClosesIt()
        {
            Game.NewStart();
            // The friend list is static, so it is cleared before and after the test.
            SocialManager.friends.Clear();
            SocialManager.friends.Add(new SocialManager.SocialData { id = "f1", name = "Anna", level = 7 });
            var header = GUIManager.Instance.GetWindow<UILikeInterface>();
            string home = Player.Current.UserId;

            Players.Visit(SocialManager.friends[0]);
            Assert.True(header.IsOpened);
            Assert.Equal("Anna", Part<Text>(header, "Name").text);
            Assert.Equal("7", Part<Text>(header, "Level").text);
            // No photo comes from the Facebook stand-in: the placeholder stays.
            Assert.True(Part<Image>(header, "NoPhoto").gameObject.activeSelf);
            Assert.False(Part<RawImage>(header, "Photo").gameObject.activeSelf);

            // A visit to someone outside the friend list closes the header.
            Players.Visit(new SocialManager.SocialData { id = "stranger", name = "Bob", level = 3 });
            Assert.False(header.IsOpened);

            Players.Visit(SocialManager.friends[0]);
            // Returning home closes the header and makes the current player active again, with its
            // own UserId.
            Players.ReturnHome(true);
            Assert.False(header.IsOpened);
            Assert.Same(Player.Current, Player.Active);
            Assert.Equal(home, Player.Active.UserId);
            SocialManager.friends.Clear();
        }

        [Fact]
        public void StartUpServices_Firebase_AndAchievementIds()
        {
            // The check answers on another thread, as in the engine.
            int errors = 0;
            Application.LogCallback log = (_text, _stack, _type) =>
            {
                // The log handler runs on another thread, so the counter is increased atomically.
                if (_text == "Could not resolve all Firebase dependencies: UnavailableOther") Interlocked.Increment(ref errors);
            };
            Application.logMessageReceived += log;
            try
            {
                Game.NewStart();
                // Gives the check time to answer, so the absence of the error is not checked too
                // early.
                Thread.Sleep(100);
                Assert.Equal(0, errors);
                FirebaseApp.DependencyStatusForTest = DependencyStatus.UnavailableOther;
                Game.NewStart();
                // The failed check logs its error once, within 5 s.
                Assert.True(SpinWait.SpinUntil(() => errors == 1, 5000));
            }
            finally
            {
                Application.logMessageReceived -= log;
                FirebaseApp.DependencyStatusForTest = DependencyStatus.Available;
            }

            // An empty key gives an empty id, and an unknown key gives null.
            Assert.Equal("", Mimenia.SDK.SocialPlatforms.SocialPlatformsParameters.GetAchievementIdByKey(""));
            Assert.Null(Mimenia.SDK.SocialPlatforms.SocialPlatformsParameters.GetAchievementIdByKey("unknown"));

            string info = Mimenia.SDK.Config.CurrentBundle.fullInfo;
            Assert.Contains("FBID: n/c IAP: amo: ", info);
        }

        [Fact]
        public void AStartLogsNoDontDestroyOnLoadWarning()
        {
            // Logged collects every line of a fresh start, and none may mention DontDestroyOnLoad.
            Assert.DoesNotContain(Logged(() => Game.NewStart()), _line => _line.Contains("DontDestroyOnLoad"));
        }

        [Fact]
        public void BrowserPause_SavesAndShowsTheQuitWindow_UnpauseAndFullscreenRestoreTime()
        {
            Game.NewStart();
            var gateway = Object.FindObjectOfType<WebGLGateway>();
            var quit = GUIManager.Instance.GetWindow<QuitWindow>();
            try
            {
                // A pause message from the page saves the player, which the "plr" key shows, opens
                // the quit window and stops time.
                gateway.SendMessage("ExtMessage", "pause");
                Assert.True(PlayerPrefs.HasKey("plr"));
                Assert.True(quit.IsOpened);
                Assert.Equal("The game is paused", Part<Text>(quit, "Message").text);
                Assert.Equal(0f, Time.timeScale);

                gateway.SendMessage("ExtMessage", "unpause");
                Assert.Equal(1f, Time.timeScale);

                quit.Close();
                // In fullscreen, a pause keeps time running at 1 and does not open the quit
                // window.
                Screen.fullScreen = true;
                Time.timeScale = 0f;
                gateway.SendMessage("ExtMessage", "pause");
                Assert.Equal(1f, Time.timeScale);
                Assert.False(quit.IsOpened);
            }
            finally
            {
                // The fullscreen flag and the time scale are global, so both are put back.
                Screen.fullScreen = false;
                Time.timeScale = 1f;
            }
        }

        [Fact]
        public void SuperFriendlyButton_ShowsTextAndMode_BlocksWhenCompleteAndBlocked()
        {
            Game.NewStart();
            var root = new GameObject("UISuperFriendlyButton", typeof(RectTransform));
            var button = new GameObject("Button", typeof(RectTransform)).AddComponent<Button>();
            button.transform.SetParent(root.transform);
            var image = button.gameObject.AddComponent<Image>();
            var enhanced = button.gameObject.AddComponent<EnhancedButton>();
            var text = new GameObject("Text", typeof(RectTransform)).AddComponent<Text>();
            var mode = new GameObject("Mode", typeof(RectTransform)).AddComponent<ModeSwitcher>();
            new GameObject("Todo").transform.SetParent(mode.transform);
            new GameObject("Done").transform.SetParent(mode.transform);
            var super = root.AddComponent<UISuperFriendlyButton>();
            // The private fields are set directly, since this button comes from no prefab.
            Example.GameData.Set(super, "button", button);
            Example.GameData.Set(super, "buttonText", text);
            Example.GameData.Set(super, "mode", mode);
            int clicks = 0;

            // With the fourth flag false, the text reads "Go", the mode is 0 and a click runs the
            // action once.
            super.Init(() => clicks++, "Go", 5, false, true);
            button.onClick.Invoke();
            Assert.Equal(("Go", 0, 1), (text.text, mode.Mode, clicks));
            Assert.True(image.raycastTarget && enhanced.enabled);

            // With both flags true, the mode switches to 1 and both input paths are turned off,
            // yet invoking onClick still runs the new action: 1 + 10 = 11.
            super.Init(() => clicks += 10, "Done", 5, true, true);
            button.onClick.Invoke();
            Assert.Equal(("Done", 1, 11), (text.text, mode.Mode, clicks));
            Assert.False(image.raycastTarget || enhanced.enabled);
        }
    }
}
