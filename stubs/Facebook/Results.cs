// Stand-in for the Facebook SDK's results (IResult, ILoginResult, IGraphResult) and AccessToken.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
        /// <summary>
        /// A picture asked for; there is none without a Graph server.
        /// </summary>
        UnityEngine.Texture2D Texture { get; }
    }

    /// <summary>
    /// Unlike the Facebook SDK's ILoginResult, which also carries the AccessToken signed in with,
    /// this one adds no members, so callers read the token from AccessToken.CurrentAccessToken.
    /// </summary>
    public interface ILoginResult : IResult
    {
    }

    public class AccessToken
    {
        /// <summary>
        /// The signed-in user's token; null while logged out.
        /// </summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public AccessToken(string _tokenString, string _userId, DateTime _expirationTime, IEnumerable<string> _permissions)
        {
            TokenString = _tokenString;
            UserId = _userId;
            ExpirationTime = _expirationTime;
            Permissions = _permissions;
        }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        public DateTime ExpirationTime { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }

    class ResultBase : IResult
    {
        public ResultBase(string _error)
        {
            Error = _error;
            ResultDictionary = new Dictionary<string, object>();
        }

        public string Error { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }
    }

    class GraphResult : ResultBase, IGraphResult
    {
        public GraphResult(string _error) : base(_error)
        {
        }

        public UnityEngine.Texture2D Texture
        {
            get { return null; }
        }
    }

    class LoginResult : ResultBase, ILoginResult
    {
        public LoginResult(string _error) : base(_error)
        {
        }
    }
}
