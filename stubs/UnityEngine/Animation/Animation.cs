// Stand-in for UnityEngine's legacy Animation and AnimationState: named clips whose states play, advance their time each frame by their wrap mode, send the clips' events and stop at the end. Nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    public sealed class AnimationState
    {
        internal readonly Animation m_Owner;
        private readonly AnimationClip m_Clip;
        private readonly string m_Name;
        internal bool m_Started;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_Owner = owner;
            m_Clip = clip;
            m_Name = name;
            speed = 1f;
            weight = 1f;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }

        /// <summary>Seconds into the clip.</summary>
        public float time { get; set; }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { return length > 0f ? speed / length : 0f; }
            set { speed = value * length; }
        }

        public float length
        {
            get { return m_Clip != null ? m_Clip.length : 0f; }
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public string name
        {
            get { return m_Name; }
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                if (wrapMode != WrapMode.Default) return wrapMode;
                if (m_Owner.wrapMode != WrapMode.Default) return m_Owner.wrapMode;
                return m_Clip != null && m_Clip.isLooping ? WrapMode.Loop : WrapMode.Once;
            }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private AnimationClip m_Animation;
        [SerializeField] private List<AnimationClip> m_Animations = new List<AnimationClip>();
        [SerializeField] private List<string> m_AnimationNames = new List<string>();
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        [SerializeField] private bool m_PlayAutomatically = true;
        [SerializeField] private bool m_AnimatePhysics;

        [NonSerialized] private List<AnimationState> m_States;
        [NonSerialized] private readonly List<string> m_Queue = new List<string>();

        /// <summary>The default clip, played by Play() and on enable when playAutomatically.</summary>
        public AnimationClip clip
        {
            get { return m_Animation; }
            set
            {
                m_Animation = value;
                if (value != null && GetState(value.name) == null) AddClip(value, value.name);
            }
        }

        public bool playAutomatically
        {
            get { return m_PlayAutomatically; }
            set { m_PlayAutomatically = value; }
        }

        public WrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public bool animatePhysics
        {
            get { return m_AnimatePhysics; }
            set { m_AnimatePhysics = value; }
        }

        private List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    for (int i = 0; i < m_Animations.Count; i++)
                    {
                        AnimationClip c = m_Animations[i];
                        if (c == null) continue;
                        string n = i < m_AnimationNames.Count && !string.IsNullOrEmpty(m_AnimationNames[i]) ? m_AnimationNames[i] : c.name;
                        m_States.Add(new AnimationState(this, c, n));
                    }
                    if (m_Animation != null && !m_States.Any(s => s.name == m_Animation.name))
                    {
                        m_States.Add(new AnimationState(this, m_Animation, m_Animation.name));
                    }
                }
                return m_States;
            }
        }

        private AnimationState GetState(string name)
        {
            return States.FirstOrDefault(s => s.name == name);
        }

        public AnimationState this[string name]
        {
            get { return GetState(name); }
        }

        public IEnumerator GetEnumerator()
        {
            return States.ToList().GetEnumerator();
        }

        public int GetClipCount()
        {
            return States.Count;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = GetState(name);
            return s != null ? s.clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) throw new ArgumentNullException(nameof(clip));
            RemoveClip(newName);
            m_Animations.Add(clip);
            while (m_AnimationNames.Count < m_Animations.Count - 1) m_AnimationNames.Add("");
            m_AnimationNames.Add(newName);
            States.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(string clipName)
        {
            int i = States.FindIndex(s => s.name == clipName);
            if (i < 0) return;
            AnimationState s = States[i];
            States.RemoveAt(i);
            int k = m_Animations.IndexOf(s.clip);
            if (k >= 0)
            {
                m_Animations.RemoveAt(k);
                if (k < m_AnimationNames.Count) m_AnimationNames.RemoveAt(k);
            }
        }

        public bool isPlaying
        {
            get { return States.Any(s => s.enabled); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = GetState(name);
            return s != null && s.enabled;
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            return m_Animation != null && Play(m_Animation.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        /// <summary>Starts the state and stops the others (of its layer, or all); a state already playing goes on without rewinding.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = GetState(animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.", this);
                return false;
            }
            foreach (AnimationState other in States)
            {
                if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer)) StopState(other);
            }
            if (!state.enabled)
            {
                state.enabled = true;
                state.m_Started = false;
            }
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        public AnimationState CrossFadeQueued(string animation)
        {
            return CrossFadeQueued(animation, 0.3f, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength)
        {
            return CrossFadeQueued(animation, fadeLength, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            return CrossFadeQueued(animation, fadeLength, queue, PlayMode.StopSameLayer);
        }

        /// <summary>PlayNow plays at once from the start; CompleteOthers plays once nothing else is playing.</summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
        {
            return Queued(animation, queue, mode);
        }

        public AnimationState PlayQueued(string animation)
        {
            return Queued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            return Queued(animation, queue, PlayMode.StopSameLayer);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
        {
            return Queued(animation, queue, mode);
        }

        private AnimationState Queued(string animation, QueueMode queue, PlayMode mode)
        {
            AnimationState state = GetState(animation);
            if (state == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                state.time = 0f;
                state.enabled = false;
                Play(animation, mode);
            }
            else
            {
                m_Queue.Add(animation);
            }
            return state;
        }

        public void Stop()
        {
            foreach (AnimationState s in States) StopState(s);
            m_Queue.Clear();
        }

        public void Stop(string name)
        {
            AnimationState s = GetState(name);
            if (s != null) StopState(s);
        }

        private static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
        }

        public void Rewind()
        {
            foreach (AnimationState s in States) s.time = 0f;
        }

        public void Rewind(string name)
        {
            AnimationState s = GetState(name);
            if (s != null) s.time = 0f;
        }

        public void Sample()
        {
        }

        private void OnEnable()
        {
            if (m_PlayAutomatically && m_Animation != null) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            Advance(Time.deltaTime);
        }

        private void Advance(float dt)
        {
            foreach (AnimationState s in States.ToArray())
            {
                if (!s.enabled) continue;
                float from = s.time;
                float to = from + dt * s.speed;
                float len = s.length;
                if (s.clip != null && to >= from && gameObject != null)
                {
                    s.clip.FireEvents(gameObject, from, to, !s.m_Started, s, new AnimatorStateInfo());
                }
                s.m_Started = true;
                WrapMode wrap = s.EffectiveWrap;
                if (len <= 0f || to < len)
                {
                    s.time = len <= 0f ? 0f : to;
                    if (len <= 0f && wrap != WrapMode.Loop && wrap != WrapMode.PingPong && wrap != WrapMode.ClampForever) s.enabled = false;
                    continue;
                }
                switch (wrap)
                {
                    case WrapMode.Loop:
                    case WrapMode.PingPong:
                        // The time keeps counting; the clip repeats every length seconds.
                        s.time = to;
                        break;
                    case WrapMode.ClampForever:
                        s.time = len;
                        break;
                    default:
                        StopState(s);
                        break;
                }
            }
            if (m_Queue.Count > 0 && !isPlaying)
            {
                string next = m_Queue[0];
                m_Queue.RemoveAt(0);
                Play(next);
            }
        }
    }
}
