// Stand-in for Firebase Functions: no server; the callable "validate" (the purchase check) always refuses with "0", any other name fails.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Functions
{
    public enum FunctionsErrorCode
    {
        None,
        NotFound,
    }

    public sealed class FunctionsException : Exception
    {
        public FunctionsException(FunctionsErrorCode _code, string _message) : base(_message)
        {
            ErrorCode = _code;
        }

        public FunctionsErrorCode ErrorCode { get; private set; }
    }

    public sealed class FirebaseFunctions
    {
        static FirebaseFunctions defaultInstance;
        static readonly object sync = new object();

        FirebaseFunctions(FirebaseApp _app)
        {
            App = _app;
        }

        public FirebaseApp App { get; private set; }

        public static FirebaseFunctions DefaultInstance
        {
            get
            {
                lock (sync)
                {
                    if (defaultInstance == null)
                    {
                        defaultInstance = new FirebaseFunctions(FirebaseApp.DefaultInstance);
                    }
                    return defaultInstance;
                }
            }
        }

        public HttpsCallableReference GetHttpsCallable(string _name)
        {
            return new HttpsCallableReference(_name);
        }
    }

    public sealed class HttpsCallableReference
    {
        /// <summary>
        /// The purchase check: it never confirms a purchase.
        /// </summary>
        public const string ValidateName = "validate";

        /// <summary>
        /// What "validate" answers: "0", the purchase is not valid.
        /// </summary>
        public const string Refused = "0";

        readonly string name;

        internal HttpsCallableReference(string _name)
        {
            name = _name;
        }

        /// <summary>
        /// Completed at once: "validate" answers Refused; other names fail with NotFound.
        /// </summary>
        public Task<HttpsCallableResult> CallAsync(object _data = null)
        {
            Debug.Log("Firebase function called: " + name);
            if (name == ValidateName)
            {
                return Task.FromResult(new HttpsCallableResult(Refused));
            }
            return Task.FromException<HttpsCallableResult>(
                new FunctionsException(FunctionsErrorCode.NotFound, "No function '" + name + "' in the Firebase stand-in"));
        }
    }

    public sealed class HttpsCallableResult
    {
        internal HttpsCallableResult(object _data)
        {
            Data = _data;
        }

        public object Data { get; private set; }
    }
}
