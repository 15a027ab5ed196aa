// Stand-in for the engine's player loop: keeps the live objects, sends the MonoBehaviour messages and runs coroutines, Invoke and Destroy.
// RunFrame(seconds) runs one frame of the given length: the example and the tests drive the game with it. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class Invocation
        {
            public readonly string Method;
            public float Due;
            public readonly float Repeat;
        }

        private struct PendingDestroy
        {
            public Object Target;
            public float Due;
        }

        /// <summary>
        /// As in Unity, an await that began on the main thread goes on there: the continuation is queued and run in the frame loop.
        /// </summary>
        private sealed class MainThreadContext : System.Threading.SynchronizationContext
        {
            private readonly Queue<KeyValuePair<System.Threading.SendOrPostCallback, object>> m_Posted = new Queue<KeyValuePair<System.Threading.SendOrPostCallback, object>>();

            /// <summary>
            /// Only Post is queued here. Send falls to the base SynchronizationContext, which runs
            /// the callback at once on whatever thread calls it. Unity's context instead hands a
            /// Send from another thread to the main thread and waits for it.
            /// </summary>
            public override void Post(System.Threading.SendOrPostCallback d, object state)
            {
                lock (m_Posted) m_Posted.Enqueue(new KeyValuePair<System.Threading.SendOrPostCallback, object>(d, state));
            }

            public override System.Threading.SynchronizationContext CreateCopy()
            {
                return this;
            }

            internal void Run(bool _discard)
            {
                while (true)
                {
                    KeyValuePair<System.Threading.SendOrPostCallback, object> next;
                    lock (m_Posted)
                    {
                        if (m_Posted.Count == 0) return;
                        next = m_Posted.Dequeue();
                    }
                    if (_discard) continue;
                    try
                    {
                        next.Key(next.Value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private static readonly MainThreadContext s_Context = new MainThreadContext();
        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<Object> s_Assets = new List<Object>();
        private static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static string s_DataPath;

        /// <summary>Folder that holds PlayerPrefs and Application.persistentDataPath; set it before the first frame.</summary>
        public static string DataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    s_DataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(s_DataPath))
                    {
                        s_DataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-standin", Application.productName);
                    }
                }
                return s_DataPath;
            }
            set
            {
                s_DataPath = value;
                PlayerPrefs.Reload();
            }
        }

        // Registry
        internal static void Register(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        /// <summary>Makes a hierarchy a prefab asset: it gets no messages and no searches find it, and Instantiate makes live copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Descendants(true).ToArray())
            {
                foreach (Component c in g.m_Components.ToArray()) Disable(c);
                g.m_IsPrefab = true;
            }
            return go;
        }

        internal static void RegisterAsset(Object asset)
        {
            s_Assets.Add(asset);
        }

        internal static void Forget(Object obj)
        {
            if (obj is GameObject go) s_GameObjects.Remove(go);
            else s_Assets.Remove(obj);
        }

        internal static IEnumerable<GameObject> GameObjects()
        {
            return s_GameObjects.Where(g => g.IsAlive && !g.m_IsPrefab).ToArray();
        }

        internal static IEnumerable<GameObject> Roots()
        {
            return GameObjects().Where(g => g.transform.parent == null);
        }

        internal static IEnumerable<Object> AllObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.IsAlive || (go.m_IsPrefab && !includeInactive)) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!c.IsAlive || !type.IsInstanceOfType(c)) continue;
                    if (!includeInactive && c is Behaviour b && !b.enabled) continue;
                    yield return c;
                }
            }
            foreach (Object a in s_Assets.ToArray())
            {
                if (a.IsAlive && type.IsInstanceOfType(a)) yield return a;
            }
        }

        // Messages
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsAbstract && !m.ContainsGenericParameters);
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>Calls the named message on a component, with one argument or none; true when it has such a method.</summary>
        internal static bool CallMessage(Object target, string name, object arg = null)
        {
            MethodInfo m = arg == null ? null : FindMethod(target.GetType(), name, 1);
            object[] args = new[] { arg };
            if (m == null || !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
            {
                MethodInfo m0 = FindMethod(target.GetType(), name, 0);
                if (m0 == null && m == null) return false;
                if (m0 != null)
                {
                    m = m0;
                    args = null;
                }
            }
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && name != "Awake" && name != "OnEnable" && name != "OnDisable" && name != "OnDestroy")
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            return true;
        }

        /// <summary>Sends a message with no argument to the behaviours of an active object, as the engine does for transform changes.</summary>
        internal static void SendToObject(GameObject go, string name)
        {
            if (go == null || go.m_IsPrefab || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Awoken && b.IsAlive) CallMessage(b, name);
            }
        }

        private static void Send(Behaviour b, string name)
        {
            if (b.IsAlive) CallMessage(b, name);
        }

        private static void Awake(Behaviour b)
        {
            if (b.m_Awoken) return;
            b.m_Awoken = true;
            Send(b, "Awake");
        }

        private static void Enable(Behaviour b)
        {
            if (b.m_OnEnableCalled || !b.EnabledRaw || !b.IsAlive) return;
            b.m_OnEnableCalled = true;
            Send(b, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            Send(b, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !c.gameObject.activeInHierarchy || c.gameObject.m_IsPrefab) return;
            c.gameObject.m_Awoken = true;
            Awake(b);
            Enable(b);
        }

        internal static void DestroyComponent(Component c, bool awoken)
        {
            if (c is MonoBehaviour mb)
            {
                foreach (Coroutine co in mb.m_Coroutines.ToArray()) co.Stop();
                mb.m_Invokes.Clear();
            }
            if (c is Behaviour b && b.m_Awoken) Send(b, "OnDestroy");
        }

        /// <summary>
        /// As the engine tears objects down: every behaviour under the roots gets OnDisable, then each gets OnDestroy,
        /// and only then is any of them gone, so that teardown code still finds the objects beside it.
        /// </summary>
        internal static void DestroyHierarchies(GameObject[] roots)
        {
            GameObject[] all = roots.SelectMany(r => r.Descendants(true)).ToArray();
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray()) Disable(c);
            }
            foreach (GameObject g in all)
            {
                for (int i = g.m_Components.Count - 1; i >= 0; i--) DestroyComponent(g.m_Components[i], g.m_Awoken);
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.transform.SetParentRaw(null);
                g.m_Destroyed = true;
                Forget(g);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!b.gameObject.activeInHierarchy || b.gameObject.m_IsPrefab) return;
            if (b.EnabledRaw)
            {
                Awake(b);
                Enable(b);
            }
            else
            {
                Disable(b);
            }
        }

        internal static void OnActivityChanged(GameObject go, bool wasActive, bool fromParent = false)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || go.m_IsPrefab) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        // Awake and OnEnable for every active object under go (Unity runs them when an object first becomes active).
        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in go.Descendants(false).ToArray())
            {
                g.m_Awoken = true;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is Behaviour b && c.IsAlive && g.activeInHierarchy)
                    {
                        Awake(b);
                        // An Awake that switched the object off leaves it without OnEnable, as in the engine.
                        if (g.activeInHierarchy) Enable(b);
                    }
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (GameObject g in go.Descendants(true).ToArray())
            {
                // A child that an OnDisable above moved out of the hierarchy stays active.
                if (g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    Disable(c);
                    if (c is MonoBehaviour mb)
                    {
                        foreach (Coroutine co in mb.m_Coroutines.ToArray()) co.Stop();
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new PendingDestroy { Target = obj, Due = Time.time + delay });
        }

        // The frame
        private static IEnumerable<Behaviour> ActiveBehaviours()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.IsAlive || go.m_IsPrefab || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b && b.IsAlive && b.EnabledRaw && b.m_Awoken) yield return b;
                }
            }
        }

        /// <summary>Runs one frame of the given length (seconds, scaled by Time.timeScale): Start, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy.</summary>
        public static void RunFrame(float seconds)
        {
            Time.Advance(seconds);
            System.Threading.SynchronizationContext.SetSynchronizationContext(s_Context);
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (!b.m_Started && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }
            // This loop sends no FixedUpdate message, which Unity sends at its fixed timestep, so
            // code in FixedUpdate never runs here.
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.m_Started && b.isActiveAndEnabled) Send(b, "Update");
            }
            s_Context.Run(false);
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in ActiveBehaviours())
            {
                if (b.m_Started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            }
            SceneManagement.SceneManager.Update();
            Canvas.SendWillRenderCanvases();
            RunCoroutines(true);
            RunDestroys();
        }

        /// <summary>Runs frames of the given length until the given time has passed.</summary>
        public static void Run(float seconds, float frame = 1f / 30f)
        {
            int n = Mathf.Max(1, Mathf.CeilToInt(seconds / frame - 0.0001f));
            for (int i = 0; i < n; i++) RunFrame(frame);
        }

        private static void RunInvokes()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.IsAlive || go.m_IsPrefab) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Invokes.Count == 0) continue;
                    foreach (Invocation inv in mb.m_Invokes.ToArray())
                    {
                        if (inv.Due > Time.time || !mb.IsAlive) continue;
                        if (inv.Repeat > 0f) inv.Due += inv.Repeat;
                        else mb.m_Invokes.Remove(inv);
                        if (go.activeInHierarchy && mb.enabled) CallMessage(mb, inv.Method);
                    }
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.IsAlive || go.m_IsPrefab || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Coroutines.Count == 0) continue;
                    foreach (Coroutine co in mb.m_Coroutines.ToArray())
                    {
                        if (!co.m_Done && IsReady(co, endOfFrame)) Step(co);
                    }
                }
            }
        }

        private static bool IsReady(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.m_WaitFrame == Time.frameCount && !(w is Coroutine) && !(w is CustomYieldInstruction)) return false;
            switch (w)
            {
                case null:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= co.m_WaitUntil;
                case Coroutine other:
                    return other.m_Done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case YieldInstruction yi:
                    PropertyInfo isDone = yi.GetType().GetProperty("isDone");
                    return isDone == null || (bool)isDone.GetValue(yi);
                default:
                    return true;
            }
        }

        internal static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    co.m_Done = true;
                    co.m_Owner.m_Coroutines.Remove(co);
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    co.Stop();
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds wfs) co.m_WaitUntil = Time.time + wfs.m_Seconds;
                return;
            }
        }

        private static void RunDestroys()
        {
            PendingDestroy[] due = s_Destroys.Where(d => d.Due <= Time.time).ToArray();
            s_Destroys.RemoveAll(d => d.Due <= Time.time);
            foreach (PendingDestroy d in due)
            {
                if (d.Target.IsAlive) d.Target.DestroyNow();
            }
        }

        /// <summary>Sends OnApplicationPause, as the host does when the app goes to the background (true) and comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in ActiveBehaviours().ToArray()) CallMessage(b, "OnApplicationPause", paused);
        }

        /// <summary>Sends OnApplicationQuit, then saves PlayerPrefs, as the host does on quit.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in ActiveBehaviours().ToArray()) CallMessage(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object and restarts the clock, as a fresh start of the player; PlayerPrefs stay.</summary>
        public static void Reset()
        {
            DestroyHierarchies(s_GameObjects.Where(go => go.IsAlive && go.transform.parent == null).ToArray());
            s_GameObjects.Clear();
            // Assets unload with the world: a ScriptableObject gets OnDisable, as on unloading in Unity.
            foreach (Object a in s_Assets.ToArray())
            {
                if (a is ScriptableObject) CallMessage(a, "OnDisable");
                a.m_Destroyed = true;
            }
            s_Assets.Clear();
            s_Destroys.Clear();
            s_Context.Run(true);
            // Random is seeded with a fixed 0 on every reset, whereas a starting Unity player
            // seeds it differently on each run.
            Random.InitState(0);
            SceneManagement.SceneManager.Reset();
            Time.ResetClock();
        }
    }
}
