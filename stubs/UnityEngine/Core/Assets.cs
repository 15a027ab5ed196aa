// Stand-in for UnityEngine.ScriptableObject and Resources: assets made in code; Resources.Load finds what the host registered under a path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Cloner.CreateInstance(type);
            Init(so);
            return so;
        }

        internal static void Init(ScriptableObject so)
        {
            EngineLoop.RegisterAsset(so);
            EngineLoop.CallMessage(so, "Awake");
            EngineLoop.CallMessage(so, "OnEnable");
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>();

        /// <summary>Puts an asset under a path, as the project's Resources folder would hold it (the host's part).</summary>
        public static void Register(string path, Object asset)
        {
            s_Registered[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return s_Registered.TryGetValue(path, out asset) ? asset as T : null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return EngineLoop.AllObjects(typeof(T), true).Concat(s_Registered.Values.Where(a => a && typeof(T).IsInstanceOfType(a))).Distinct().Cast<T>().ToArray();
        }
    }
}
