// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in that is never logged in unless a test logs it in, with only the friends a test gives it; callbacks answer at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T _result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    public static class FB
    {
        public const string NotLoggedInError = "not logged in: the Facebook stand-in has no account";

        static readonly List<object> friends = new List<object>();

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// There is no Graph server: a logged-out call answers NotLoggedInError; logged in, a GET of
        /// "/me/friends" answers the friends given by AddFriendForTest ("data": id and name each), any
        /// other query an error saying the server is absent.
        /// </summary>
        public static void API(string _query, HttpMethod _method, FacebookDelegate<IGraphResult> _callback = null, IDictionary<string, string> _formData = null)
        {
            Debug.Log("FB.API " + _method + " " + _query);
            bool friendsQuery = IsLoggedIn && _method == HttpMethod.GET && _query.StartsWith("/me/friends");
            string error = friendsQuery ? null : IsLoggedIn ? "no Graph server in the Facebook stand-in" : NotLoggedInError;
            if (_callback != null)
            {
                GraphResult result = new GraphResult(error);
                if (friendsQuery)
                {
                    result.ResultDictionary["data"] = new List<object>(friends);
                }
                _callback(result);
            }
        }

        /// <summary>
        /// Answers at once: logged in only when a test has logged the stand-in in, cancelled otherwise.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> _permissions = null, FacebookDelegate<ILoginResult> _callback = null)
        {
            if (_callback != null)
            {
                _callback(new LoginResult(IsLoggedIn ? null : "cancelled: the Facebook stand-in has no account"));
            }
        }

        /// <summary>
        /// For tests only: logs the stand-in in as this user, as if the player had signed in.
        /// </summary>
        public static void LogInForTest(string _userId, IEnumerable<string> _permissions = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken("test-token-" + _userId, _userId, DateTime.UtcNow.AddDays(60), _permissions ?? new string[0]);
            friends.Clear();
        }

        /// <summary>
        /// For tests only: gives the user logged in by LogInForTest a friend, as the Graph lists one.
        /// </summary>
        public static void AddFriendForTest(string _id, string _name)
        {
            friends.Add(new Dictionary<string, object> { { "id", _id }, { "name", _name } });
        }
    }
}
