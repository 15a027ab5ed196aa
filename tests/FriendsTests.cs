using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.SocialPlatforms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FriendsTests
    {
        [Fact]
        public void LoggingInFromTheSettings_LoadsTheFriends_AndTheHeaderShowsAVisitedOne()
        {
            Game.NewStart();
            SocialManager.friends.Clear();
            var loaded = new List<string>();
            System.Action<List<SocialManager.SocialData>> onLoaded = _friends => loaded.AddRange(_friends.Select(_f => _f.name));
            SocialManager.OnFriendsLoaded += onLoaded;
            try
            {
                FB.LogInForTest("42");
                FB.AddFriendForTest("f1", "Anna");
                var settings = GUIManager.Instance.OpenWindow<UISettingsInterface>();
                settings.GetComponentsInChildren<Button>(true).First(_b => _b.name == "Facebook login").onClick.Invoke();
                Assert.Equal(new[] { "Anna" }, loaded);

                Players.Visit(SocialManager.friends[0]);
                var header = GUIManager.Instance.GetWindow<UILikeInterface>();
                Assert.True(header.IsOpened);
                Assert.Equal("Anna", header.GetComponentsInChildren<Text>(true).First(_t => _t.name == "Name").text);
                Players.ReturnHome(true);
            }
            finally
            {
                SocialManager.OnFriendsLoaded -= onLoaded;
                SocialManager.friends.Clear();
                FB.LogOut();
            }
        }

        [Fact]
        public void AGiftTakenOnAFriendsFarm_StaysPaidAndTakenAtHomeAndAfterARestart_AndIsOfferedTheNextDay()
        {
            GameObject scene = Game.NewStart();
            int coins = Player.Current.Items.ItemCount(1);
            Players.Visit(new SocialManager.SocialData { id = "f1", name = "Mila", level = 5 });
            Assert.True(FriendReward.Instance.TakeReward("f1", null));
            scene.GetComponentInChildren<ShopButton>(true).Button.onClick.Invoke();
            Assert.True(Player.Active.IsCurrent());
            Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));
            Assert.False(FriendReward.Instance.CanCollectReward("f1"));

            Game.Restart();
            Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));
            Assert.False(FriendReward.Instance.CanCollectReward("f1"));
            Assert.True(FriendReward.Instance.CanCollectReward("f2"));
            EngineLoop.RunFrame(86400f);
            Assert.True(FriendReward.Instance.CanCollectReward("f1"));
        }
    }
}
