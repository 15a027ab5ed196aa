// Stand-in for UnityEngine's legacy Animation and AnimationState: named clips whose states play, and stop at the end unless they loop. Nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public sealed class AnimationState
    {
        private readonly Animation m_Owner;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            m_Owner = owner;
            this.clip = clip;
            this.name = name;
            speed = 1f;
            wrapMode = clip.wrapMode;
        }

        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; }
        public int layer { get; set; }
        public float time { get; set; }
        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public float length { get { return clip.length; } }
        public float normalizedSpeed { get { return length > 0f ? speed / length : 0f; } set { speed = value * length; } }

        // Whether the state goes on past its end, by its, the Animation's or the clip's wrap mode.
        internal bool Repeats
        {
            get
            {
                WrapMode wrap = wrapMode != WrapMode.Default ? wrapMode : m_Owner.wrapMode != WrapMode.Default ? m_Owner.wrapMode : clip.isLooping ? WrapMode.Loop : WrapMode.Once;
                return wrap == WrapMode.Loop || wrap == WrapMode.PingPong || wrap == WrapMode.ClampForever;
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

        [NonSerialized] private List<AnimationState> m_States;
        [NonSerialized] private readonly List<string> m_Queue = new List<string>();

        public AnimationClip clip
        {
            get { return m_Animation; }
            set
            {
                m_Animation = value;
                if (value != null && GetState(value.name) == null) AddClip(value, value.name);
            }
        }

        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        // The states of the serialised clips, made when first needed.
        private List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    for (int i = 0; i < m_Animations.Count; i++)
                    {
                        string n = i < m_AnimationNames.Count ? m_AnimationNames[i] : m_Animations[i].name;
                        m_States.Add(new AnimationState(this, m_Animations[i], n));
                    }
                }
                return m_States;
            }
        }

        private AnimationState GetState(string name)
        {
            return States.Find(s => s.name == name);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States).GetEnumerator();
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            States.Add(new AnimationState(this, clip, newName));
            m_Animations.Add(clip);
            m_AnimationNames.Add(newName);
        }

        public void RemoveClip(string clipName)
        {
            int i = States.FindIndex(s => s.name == clipName);
            if (i < 0) return;
            States.RemoveAt(i);
            m_Animations.RemoveAt(i);
            m_AnimationNames.RemoveAt(i);
        }

        public bool isPlaying
        {
            get { return States.Exists(s => s.enabled); }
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

        // Stops the others (of its layer, or all); a playing state goes on.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = GetState(animation);
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!", this);
                return false;
            }
            foreach (AnimationState other in States)
            {
                if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer)) StopState(other);
            }
            state.enabled = true;
            return true;
        }

        // No fading; CompleteOthers waits until nothing plays.
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
        {
            AnimationState state = GetState(animation);
            if (state == null) return null;
            if (queue == QueueMode.CompleteOthers && isPlaying)
            {
                m_Queue.Add(animation);
                // Unity queues a clone of the state and returns that clone; this stub queues only
                // the name and returns the named state itself.
                return state;
            }
            state.time = 0f;
            Play(animation, mode);
            return state;
        }

        public void Stop()
        {
            States.ForEach(StopState);
            m_Queue.Clear();
        }

        private static void StopState(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
        }

        private void OnEnable()
        {
            if (m_PlayAutomatically) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            foreach (AnimationState s in States)
            {
                if (!s.enabled) continue;
                // Only time and enabled change here; Unity also samples the clip onto the object's
                // transforms, which this stub never does.
                s.time += Time.deltaTime * s.speed;
                if (s.time >= s.length && !s.Repeats) StopState(s);
            }
            if (m_Queue.Count > 0 && !isPlaying)
            {
                Play(m_Queue[0]);
                m_Queue.RemoveAt(0);
            }
        }
    }
}
