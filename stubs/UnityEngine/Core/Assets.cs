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

        public static ScriptableObject CreateInstance(string className)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            return type == null ? null : CreateInstance(type);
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

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (!s_Registered.TryGetValue(path, out asset) || !asset) return null;
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            GameObject go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = path.Length == 0 ? "" : path.TrimEnd('/') + "/";
            return s_Registered.Where(p => p.Key == path || p.Key.StartsWith(prefix)).Select(p => Load(p.Key, typeof(T))).OfType<T>().ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return EngineLoop.AllObjects(typeof(T), true).Concat(s_Registered.Values.Where(a => a && typeof(T).IsInstanceOfType(a))).Distinct().Cast<T>().ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
