using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Mimenia.SDK.SocialPlatforms
{
    /// <summary>
    /// Социальная сеть (Facebook): вход игрока, его id, список друзей с их фото и публикация
    /// нового уровня.
    /// </summary>
    public class SocialManager : MonoBehaviour
    {
        /// <summary>
        /// A friend as the social network gives it: its id (a player's UserId), name and level.
        /// </summary>
        public class SocialData
        {
            public string id;
            public string name;
            public int level;
        }

        private static readonly string[] permissions = { "public_profile", "user_friends" };

        public static SocialManager instance { get; private set; }

        public static List<SocialData> friends = new List<SocialData>();

        /// <summary>
        /// Raised after each login attempt: true when the player is logged in.
        /// </summary>
        public static event Action<bool> OnLogin;

        public static event Action<List<SocialData>> OnFriendsLoaded;

        public static bool facebookLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        /// <summary>
        /// The player's own social id; empty while logged out.
        /// </summary>
        public static string id
        {
            get { return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : string.Empty; }
        }

        private readonly Dictionary<string, Texture> icons = new Dictionary<string, Texture>();

        private void Awake()
        {
            instance = this;
            if (FB.IsLoggedIn)
                LoadFriends();
        }

        /// <summary>
        /// Asks the player to log in; _callback runs after the answer, whatever it is.
        /// </summary>
        public static void FacebookLogin(Action _callback)
        {
            FB.LogInWithReadPermissions(permissions, _result =>
            {
                bool loggedIn = FB.IsLoggedIn;
                if (!loggedIn)
                    Debug.Log("Facebook login failed: " + _result.Error);
                else
                    LoadFriends();
                OnLogin.Execute(loggedIn);
                _callback.Execute();
            });
        }

        /// <summary>
        /// Posts the new level on the player's feed.
        /// </summary>
        public static void FacebookPostLevelUp(int _level)
        {
            FB.API("/me/feed", HttpMethod.POST, null,
                new Dictionary<string, string> { { "message", Language.Get("fb_level_up", _level.ToString()) } });
        }

        /// <summary>
        /// Replaces the friends with those the network gives; on an error they stay as they were.
        /// </summary>
        private static void LoadFriends()
        {
            FB.API("/me/friends?fields=id,name", HttpMethod.GET, _result =>
            {
                if (!string.IsNullOrEmpty(_result.Error))
                {
                    Debug.Log("Friends not loaded: " + _result.Error);
                    return;
                }
                friends.Clear();
                foreach (IDictionary<string, object> friend in (IEnumerable<object>)_result.ResultDictionary["data"])
                    friends.Add(new SocialData { id = (string)friend["id"], name = (string)friend["name"] });
                OnFriendsLoaded.Execute(friends);
            });
        }

        /// <summary>
        /// Gives the friend's photo to _callback once it has come; a photo that came is kept for the next call.
        /// </summary>
        public void LoadIcon(SocialData _friend, Action<Texture> _callback)
        {
            Texture icon;
            if (icons.TryGetValue(_friend.id, out icon))
            {
                _callback(icon);
                return;
            }
            FB.API("/" + _friend.id + "/picture?type=square", HttpMethod.GET, _result =>
            {
                if (_result.Texture == null)
                    return;
                icons[_friend.id] = _result.Texture;
                _callback(_result.Texture);
            });
        }
    }
}
