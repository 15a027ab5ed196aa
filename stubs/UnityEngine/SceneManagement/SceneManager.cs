// Stand-in for UnityEngine.SceneManagement: no scene files; every object is in the active scene, and a loaded scene starts empty.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        private SceneManager.SceneData Data { get { return SceneManager.Find(m_Handle); } }

        public bool IsValid()
        {
            return Data != null;
        }

        public string name { get { return Data != null ? Data.Name : null; } }
        public bool isLoaded { get { return Data != null && Data.Loaded; } }

        public GameObject[] GetRootGameObjects()
        {
            // Only the active scene lists its roots in this stub. Another loaded scene gives an
            // empty array where Unity returns its roots, and an unloaded or invalid scene gives an
            // empty array where Unity throws an ArgumentException.
            return isLoaded && Data == SceneManager.s_Active ? SceneManager.Roots().ToArray() : new GameObject[0];
        }

        public bool Equals(Scene other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene s && Equals(s);
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            internal int Handle;
            internal string Name;
            internal bool Loaded;
        }

        private static readonly List<SceneData> s_Scenes = new List<SceneData>();
        private static readonly List<(AsyncOperation Op, int Frame, SceneData Data, LoadSceneMode Mode)> s_Pending = new List<(AsyncOperation, int, SceneData, LoadSceneMode)>();
        private static int s_NextHandle;
        // At first the untitled scene that the host's objects start in.
        internal static SceneData s_Active = Add("", true);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // The frame loop's part: finishes the loads started in an earlier frame.
        public static void Update()
        {
            foreach (var p in s_Pending.ToArray())
            {
                Poll(p.Op);
            }
        }

        public static void Reset()
        {
            s_Scenes.Clear();
            s_Pending.Clear();
            s_Active = Add("", true);
        }

        internal static SceneData Find(int handle)
        {
            return s_Scenes.Find(s => s.Handle == handle);
        }

        private static SceneData Add(string name, bool loaded)
        {
            SceneData data = new SceneData { Handle = ++s_NextHandle, Name = name, Loaded = loaded };
            s_Scenes.Add(data);
            return data;
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return EngineLoop.Roots().Where(go => !go.m_DontDestroyOnLoad);
        }

        internal static Scene SceneOf(GameObject go)
        {
            // Every object counts as being in the active scene here, whereas Unity reports the
            // scene the object was created in or moved to.
            return new Scene(s_Active.Handle);
        }

        public static int sceneCount { get { return s_Scenes.Count; } }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= s_Scenes.Count) throw new ArgumentException("Invalid scene index: " + index);
            return new Scene(s_Scenes[index].Handle);
        }

        public static Scene GetSceneByName(string name)
        {
            SceneData data = s_Scenes.Find(s => s.Name == name);
            return data == null ? new Scene() : new Scene(data.Handle);
        }

        /// <summary>
        /// Any name loads at once as an empty scene in this stub, whereas Unity refuses a scene
        /// that is not in the build settings and finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Load(Add(sceneName, false), mode);
        }

        // Listed at once, loaded in a later frame once activation is allowed.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation(Poll);
            s_Pending.Add((op, Time.frameCount, Add(sceneName, false), mode));
            return op;
        }

        private static void Poll(AsyncOperation op)
        {
            int i = s_Pending.FindIndex(p => p.Op == op);
            if (i < 0 || Time.frameCount <= s_Pending[i].Frame) return;
            if (!op.allowSceneActivation) return;
            var pending = s_Pending[i];
            s_Pending.RemoveAt(i);
            Load(pending.Data, pending.Mode);
            op.Complete();
        }

        private static void Load(SceneData data, LoadSceneMode mode)
        {
            SceneData old = s_Active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Roots().ToArray())
                {
                    Object.DestroyImmediate(go);
                }
                foreach (SceneData s in s_Scenes.ToArray())
                {
                    if (s == data || !s.Loaded) continue;
                    s_Scenes.Remove(s);
                    sceneUnloaded?.Invoke(new Scene(s.Handle));
                }
                s_Active = data;
            }
            data.Loaded = true;
            sceneLoaded?.Invoke(new Scene(data.Handle), mode);
            if (s_Active != old) activeSceneChanged?.Invoke(new Scene(old.Handle), new Scene(data.Handle));
        }
    }
}
