// Stand-in for UnityEngine's AnimationClip and AnimationEvent: a clip is a name, a length, a wrap mode and its events (no curves); the events are sent to the animated object as Unity sends them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;

        [NonSerialized] internal AnimationState m_State;
        [NonSerialized] internal AnimatorStateInfo m_StateInfo;
        [NonSerialized] internal bool m_FromAnimator;

        public AnimationEvent()
        {
        }

        internal AnimationEvent Copy()
        {
            return (AnimationEvent)MemberwiseClone();
        }

        /// <summary>The legacy Animation state that sent the event (null when an Animator sent it).</summary>
        public AnimationState animationState
        {
            get { return m_State; }
        }

        public AnimatorStateInfo animatorStateInfo
        {
            get { return m_StateInfo; }
        }

        public bool isFiredByAnimator
        {
            get { return m_FromAnimator; }
        }

        public bool isFiredByLegacy
        {
            get { return m_State != null; }
        }
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField] private float m_Length;
        [SerializeField] private float m_FrameRate = 60f;
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Legacy;
        [SerializeField] private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip()
        {
            EngineLoop.RegisterAsset(this);
        }

        /// <summary>The stand-in's way to make a clip without curves: its name, length in seconds and whether it loops.</summary>
        public AnimationClip(string name, float length, bool loop = false) : this()
        {
            this.name = name;
            m_Length = Mathf.Max(0f, length);
            m_Loop = loop;
        }

        public float length
        {
            get { return m_Length; }
        }

        public float frameRate
        {
            get { return m_FrameRate; }
            set { m_FrameRate = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public bool isLooping
        {
            get { return m_Loop || m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong; }
        }

        public bool legacy
        {
            get { return m_Legacy; }
            set { m_Legacy = value; }
        }

        public bool empty
        {
            get { return m_Length <= 0f; }
        }

        /// <summary>A copy of the events, sorted by time.</summary>
        public AnimationEvent[] events
        {
            get { return m_Events.Select(e => e.Copy()).ToArray(); }
            set
            {
                m_Events = value == null ? new List<AnimationEvent>() : value.Select(e => e.Copy()).ToList();
                m_Events.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null) throw new ArgumentNullException(nameof(evt));
            m_Events.Add(evt.Copy());
            m_Events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>Sends the events whose time lies in (from, to] (seconds of clip time; to past the length for loops) to the object.</summary>
        internal void FireEvents(GameObject target, float from, float to, bool includeFrom, AnimationState legacyState, AnimatorStateInfo info)
        {
            if (m_Events.Count == 0 || target == null || to < from) return;
            float len = m_Length;
            if (len <= 0f)
            {
                if (includeFrom) foreach (AnimationEvent e in m_Events.ToArray()) Send(target, e, legacyState, info);
                return;
            }
            int firstCycle = Mathf.FloorToInt(from / len);
            int lastCycle = isLooping ? Mathf.FloorToInt(to / len) : 0;
            if (lastCycle - firstCycle > 100) firstCycle = lastCycle - 100;
            for (int cycle = Math.Max(0, firstCycle); cycle <= lastCycle; cycle++)
            {
                foreach (AnimationEvent e in m_Events.ToArray())
                {
                    float t = cycle * len + e.time;
                    if ((t > from || (includeFrom && t == from)) && t <= to) Send(target, e, legacyState, info);
                }
            }
        }

        private static void Send(GameObject target, AnimationEvent e, AnimationState legacyState, AnimatorStateInfo info)
        {
            AnimationEvent sent = e.Copy();
            sent.m_State = legacyState;
            sent.m_StateInfo = info;
            sent.m_FromAnimator = legacyState == null;
            bool received = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is MonoBehaviour mb) || !mb.IsAlive) continue;
                MethodInfo m = EngineLoop.FindMethod(c.GetType(), e.functionName, 1);
                object[] args = null;
                if (m != null)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    if (p == typeof(AnimationEvent)) args = new object[] { sent };
                    else if (p == typeof(float)) args = new object[] { e.floatParameter };
                    else if (p == typeof(int)) args = new object[] { e.intParameter };
                    else if (p == typeof(string)) args = new object[] { e.stringParameter };
                    else if (p.IsEnum) args = new object[] { Enum.ToObject(p, e.intParameter) };
                    else if (typeof(Object).IsAssignableFrom(p)) args = new object[] { e.objectReferenceParameter };
                    else m = null;
                }
                if (m == null) m = EngineLoop.FindMethod(c.GetType(), e.functionName, 0);
                if (m == null) continue;
                received = true;
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException ?? ex, c);
                }
            }
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("'" + target.name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
            }
        }
    }
}
