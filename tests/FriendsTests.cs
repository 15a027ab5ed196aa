/*
 * Walks through a Facebook friend visit: a test login with two friends, the friend buttons that
 * appear after the login in the settings, a visit to one friend's farm with its daily gift, the
 * way home, and the gift rule across a restart and a day. The static friends list is emptied
 * before and after, and the login is undone in finally, so no other test sees either.
 */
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
        public void LoggedIn_AFriendsButtonVisitsItsFarm_TheGiftButtonPaysOnceADay_AndTheShopButtonBringsThePlayerHome()
        {
            GameObject scene = Game.NewStart();
            SocialManager.friends.Clear();
            try
            {
                FB.LogInForTest("42");
                FB.AddFriendForTest("f1", "Anna");
                FB.AddFriendForTest("f2", "Mila");
                var settings = GUIManager.Instance.OpenWindow<UISettingsInterface>();
                settings.GetComponentsInChildren<Button>(true).First(_b => _b.name == "Facebook login").onClick.Invoke();
                var controls = scene.GetComponentInChildren<UIFriendButtons>(true);
                Assert.Equal(new[] { "Anna", "Mila" }, controls.GetComponentsInChildren<Text>().Select(_t => _t.text));
                // Finds a visible button by the text of its label, so friend buttons and the gift
                // button are reached the same way.
                Button Control(string _text) => controls.GetComponentsInChildren<Button>().First(_b => _b.GetComponentInChildren<Text>().text == _text);
                int coins = Player.Current.Items.ItemCount(1);

                Control("Mila").onClick.Invoke();
                var header = GUIManager.Instance.GetWindow<UILikeInterface>();
                Assert.True(header.IsOpened);
                Assert.Equal("Mila", header.GetComponentsInChildren<Text>(true).First(_t => _t.name == "Name").text);
                Control("Take the gift").onClick.Invoke();
                Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));
                // Mode 1 of the switcher beside the gift button marks the gift as taken; the
                // second tap pays nothing.
                Assert.Equal(1, Control("Take the gift").transform.parent.GetComponentInChildren<ModeSwitcher>().Mode);
                Control("Take the gift").onClick.Invoke();
                Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));

                scene.GetComponentInChildren<ShopButton>(true).Button.onClick.Invoke();
                // The shop button brings the player home without changing the coins.
                Assert.True(Player.Active.IsCurrent());
                Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));
                Game.Restart();
                Assert.Equal(coins + 10, Player.Current.Items.ItemCount(1));
                Assert.False(FriendReward.Instance.CanCollectReward("f2"));
                Assert.True(FriendReward.Instance.CanCollectReward("f1"));
                // One frame of 86400 seconds, a whole day, makes Mila's gift collectable again.
                EngineLoop.RunFrame(86400f);
                Assert.True(FriendReward.Instance.CanCollectReward("f2"));
            }
            finally
            {
                SocialManager.friends.Clear();
                FB.LogOut();
            }
        }
    }
}
