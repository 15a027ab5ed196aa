// Stand-in for UnityEngine.SceneManagement: scenes are named lists of root GameObjects (no scene files). The host registers what a scene holds (RegisterScene); LoadScene builds it at once, LoadSceneAsync in a later frame; Single mode first unloads (destroys) the loaded scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int handle
        {
            get { return m_Handle; }
        }

        private SceneManager.SceneData Data
        {
            get { return SceneManager.Find(m_Handle); }
        }

        /// <summary>True for a scene that is loaded or being loaded.</summary>
        public bool IsValid()
        {
            return Data != null;
        }

        public string name
        {
            get { return Data != null ? Data.Name : null; }
        }

        public string path
        {
            get { return Data != null ? Data.Path : null; }
        }

        public int buildIndex
        {
            get { return Data != null ? Data.BuildIndex : -1; }
        }

        public bool isLoaded
        {
            get { return Data != null && Data.Loaded; }
        }

        public bool isDirty
        {
            get { return false; }
        }

        public int rootCount
        {
            get { return GetRootGameObjects().Length; }
        }

        /// <summary>The scene's root objects, in the order they were made.</summary>
        public GameObject[] GetRootGameObjects()
        {
            SceneManager.SceneData data = Data;
            if (data == null || !data.Loaded) return new GameObject[0];
            return SceneManager.RootsOf(data).ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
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

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle == rhs.m_Handle;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle != rhs.m_Handle;
        }
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            internal int Handle;
            internal string Name;
            internal string Path;
            internal int BuildIndex = -1;
            internal bool Loaded;
            // Roots placed in this scene; the active scene also owns every root placed nowhere.
            internal readonly List<GameObject> Roots = new List<GameObject>();
        }

        private sealed class BuildEntry
        {
            internal string Name;
            internal Action Build;
        }

        private static readonly List<SceneData> s_Scenes = new List<SceneData>();
        private static readonly List<BuildEntry> s_Build = new List<BuildEntry>();
        private static readonly List<(AsyncOperation Op, int Frame, Action Finish, bool IsLoad)> s_Pending = new List<(AsyncOperation, int, Action, bool)>();
        private static int s_NextHandle;
        private static SceneData s_Active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // The host's part
        /// <summary>Adds a scene to the build: its build index is its place in this list; build makes its root objects when it loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_Build.RemoveAll(b => b.Name == name);
            s_Build.Add(new BuildEntry { Name = name, Build = build });
        }

        /// <summary>Finishes the loads and unloads started in an earlier frame (the frame loop's part; the operations also finish when asked about).</summary>
        public static void Update()
        {
            foreach (var p in s_Pending.ToArray())
            {
                Poll(p.Op);
            }
        }

        /// <summary>Forgets every scene (EngineLoop.Reset destroys the objects).</summary>
        public static void Reset()
        {
            s_Scenes.Clear();
            s_Pending.Clear();
            s_Active = null;
        }

        internal static SceneData Find(int handle)
        {
            return handle == 0 ? null : s_Scenes.FirstOrDefault(s => s.Handle == handle);
        }

        // The scene that the host's first objects are in: an untitled scene, made when first needed.
        private static SceneData Active
        {
            get
            {
                if (s_Active == null || !s_Scenes.Contains(s_Active))
                {
                    s_Active = s_Scenes.FirstOrDefault(s => s.Loaded);
                    if (s_Active == null)
                    {
                        s_Active = NewScene("", -1);
                        s_Active.Loaded = true;
                    }
                }
                return s_Active;
            }
        }

        private static SceneData NewScene(string name, int buildIndex)
        {
            SceneData data = new SceneData
            {
                Handle = ++s_NextHandle,
                Name = name,
                Path = string.IsNullOrEmpty(name) ? "" : "Assets/Scenes/" + name + ".unity",
                BuildIndex = buildIndex
            };
            s_Scenes.Add(data);
            return data;
        }

        internal static IEnumerable<GameObject> RootsOf(SceneData data)
        {
            IEnumerable<GameObject> placed = s_Scenes.SelectMany(s => s.Roots).ToArray();
            foreach (GameObject go in EngineLoop.Roots())
            {
                if (go.m_DontDestroyOnLoad) continue;
                if (data.Roots.Contains(go) || (data == Active && !placed.Contains(go))) yield return go;
            }
        }

        /// <summary>The scene a GameObject is in (its root's scene).</summary>
        internal static Scene SceneOf(GameObject go)
        {
            GameObject root = go.transform.root.gameObject;
            SceneData data = s_Scenes.FirstOrDefault(s => s.Roots.Contains(root)) ?? Active;
            return new Scene(data.Handle);
        }

        // Queries
        public static int sceneCount
        {
            get
            {
                Update();
                SceneData unused = Active;
                return s_Scenes.Count;
            }
        }

        public static int sceneCountInBuildSettings
        {
            get { return s_Build.Count; }
        }

        public static Scene GetActiveScene()
        {
            Update();
            return new Scene(Active.Handle);
        }

        public static bool SetActiveScene(Scene scene)
        {
            SceneData data = Find(scene.handle);
            if (data == null || !data.Loaded) return false;
            SceneData old = Active;
            if (old == data) return true;
            // The roots that belonged to the old scene by default stay in it.
            IEnumerable<GameObject> unplaced = RootsOf(old).Where(g => !old.Roots.Contains(g)).ToArray();
            old.Roots.AddRange(unplaced);
            s_Active = data;
            activeSceneChanged?.Invoke(new Scene(old.Handle), new Scene(data.Handle));
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            Update();
            SceneData unused = Active;
            if (index < 0 || index >= s_Scenes.Count) throw new ArgumentException("Invalid scene index: " + index);
            return new Scene(s_Scenes[index].Handle);
        }

        /// <summary>A loaded (or loading) scene of that name; an invalid Scene when there is none.</summary>
        public static Scene GetSceneByName(string name)
        {
            Update();
            SceneData unused = Active;
            SceneData data = s_Scenes.FirstOrDefault(s => s.Name == name);
            return data == null ? new Scene() : new Scene(data.Handle);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            Update();
            SceneData data = s_Scenes.FirstOrDefault(s => s.BuildIndex == buildIndex);
            return data == null ? new Scene() : new Scene(data.Handle);
        }

        public static Scene CreateScene(string sceneName)
        {
            if (s_Scenes.Any(s => s.Name == sceneName)) throw new ArgumentException("A scene named '" + sceneName + "' is already loaded.");
            SceneData data = NewScene(sceneName, -1);
            data.Loaded = true;
            return new Scene(data.Handle);
        }

        /// <summary>Moves a root object (and its hierarchy) to another loaded scene.</summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            SceneData data = Find(scene.handle);
            if (go == null || data == null || !data.Loaded) throw new ArgumentException("Invalid GameObject or Scene.");
            if (go.transform.parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
            foreach (SceneData s in s_Scenes) s.Roots.Remove(go);
            go.m_DontDestroyOnLoad = false;
            data.Roots.Add(go);
        }

        // Loading
        private static BuildEntry Entry(string name, out int index)
        {
            // Unity accepts the scene's name or its path.
            index = s_Build.FindIndex(b => b.Name == name || "Assets/Scenes/" + b.Name + ".unity" == name);
            return index < 0 ? null : s_Build[index];
        }

        private static BuildEntry Entry(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < s_Build.Count ? s_Build[buildIndex] : null;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            int index;
            BuildEntry entry = Entry(sceneName, out index);
            if (entry == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            Load(entry, index, mode, null);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            BuildEntry entry = Entry(sceneBuildIndex);
            if (entry == null)
            {
                Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + sceneBuildIndex);
                return;
            }
            Load(entry, sceneBuildIndex, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index;
            BuildEntry entry = Entry(sceneName, out index);
            if (entry == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            return LoadAsync(entry, index, mode);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            BuildEntry entry = Entry(sceneBuildIndex);
            if (entry == null)
            {
                Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + sceneBuildIndex);
                return null;
            }
            return LoadAsync(entry, sceneBuildIndex, mode);
        }

        private static AsyncOperation LoadAsync(BuildEntry entry, int index, LoadSceneMode mode)
        {
            // The scene is listed, not yet loaded, from now on; it loads in a later frame once activation is allowed.
            SceneData data = NewScene(entry.Name, index);
            AsyncOperation op = new AsyncOperation(Poll);
            s_Pending.Add((op, Time.frameCount, () => Load(entry, index, mode, data), true));
            return op;
        }

        private static void Poll(AsyncOperation op)
        {
            int i = s_Pending.FindIndex(p => p.Op == op);
            if (i < 0) return;
            var p = s_Pending[i];
            if (Time.frameCount <= p.Frame) return;
            if (p.IsLoad && !op.allowSceneActivation)
            {
                op.SetProgress(0.9f);
                return;
            }
            s_Pending.RemoveAt(i);
            p.Finish();
            op.Complete();
        }

        private static void Load(BuildEntry entry, int index, LoadSceneMode mode, SceneData data)
        {
            // The host's first objects are in the untitled scene: a single load unloads them too.
            SceneData old = Active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in s_Scenes.ToArray())
                {
                    if (s != data && s.Loaded) Unload(s);
                }
            }
            if (data == null) data = NewScene(entry.Name, index);
            else if (!s_Scenes.Contains(data)) s_Scenes.Add(data);
            // Every root the build makes belongs to the new scene.
            HashSet<GameObject> before = new HashSet<GameObject>(EngineLoop.Roots());
            data.Loaded = true;
            try
            {
                entry.Build?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            foreach (GameObject go in EngineLoop.Roots())
            {
                if (!before.Contains(go) && !go.m_DontDestroyOnLoad && !s_Scenes.Any(s => s.Roots.Contains(go))) data.Roots.Add(go);
            }
            if (mode == LoadSceneMode.Single || s_Active == null || !s_Scenes.Contains(s_Active))
            {
                s_Active = data;
            }
            sceneLoaded?.Invoke(new Scene(data.Handle), mode);
            if (s_Active == data && old != data)
            {
                activeSceneChanged?.Invoke(new Scene(old.Handle), new Scene(data.Handle));
            }
        }

        private static void Unload(SceneData data)
        {
            foreach (GameObject go in RootsOf(data).ToArray())
            {
                Object.DestroyImmediate(go);
            }
            data.Loaded = false;
            data.Roots.Clear();
            s_Scenes.Remove(data);
            if (s_Active == data) s_Active = null;
            sceneUnloaded?.Invoke(new Scene(data.Handle));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return UnloadSceneAsync(scene, UnloadSceneOptions.None);
        }

        /// <summary>Unloads the scene in a later frame; null when it isn't loaded or is the only loaded scene, as Unity.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options)
        {
            SceneData data = Find(scene.handle);
            if (data == null || !data.Loaded || s_Scenes.Count(s => s.Loaded) <= 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + (data != null ? data.Name : "(invalid)") + ", is not supported. Please use SceneManager.LoadScene()/EditorSceneManager.OpenScene() to switch to another scene.");
                return null;
            }
            AsyncOperation op = new AsyncOperation(Poll);
            s_Pending.Add((op, Time.frameCount, () =>
            {
                if (!s_Scenes.Contains(data)) return;
                bool wasActive = s_Active == data;
                Unload(data);
                if (wasActive)
                {
                    SceneData next = Active;
                    activeSceneChanged?.Invoke(new Scene(data.Handle), new Scene(next.Handle));
                }
            }, false));
            return op;
        }
    }
}
