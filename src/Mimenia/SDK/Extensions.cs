using System;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// The helpers that code inside Mimenia.SDK calls as Extensions.X: plain calls of the global
    /// Extensions.
    /// </summary>
    public static class Extensions
    {
        public static Coroutine CallTimeout(MonoBehaviour _owner, Action _action, float _timeout)
        {
            return global::Extensions.CallTimeout(_owner, _action, _timeout);
        }

        public static void Execute<T1, T2>(Action<T1, T2> _action, T1 _arg1, T2 _arg2)
        {
            global::Extensions.Execute(_action, _arg1, _arg2);
        }
    }
}
