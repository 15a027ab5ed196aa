// Stand-in for UnityEngine.Playables.PlayableDirector: builds a graph from its playable asset, moves its time on each frame (hold, loop or stop at the end) and evaluates the graph; keeps the bindings and exposed references that the asset's playables resolve.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }

    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        [SerializeField] private PlayableAsset m_PlayableAsset;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private DirectorWrapMode m_WrapMode = DirectorWrapMode.None;
        [SerializeField] private DirectorUpdateMode m_UpdateMode = DirectorUpdateMode.GameTime;
        [SerializeField] private double m_InitialTime;
        [SerializeField] private Dictionary<Object, Object> m_Bindings = new Dictionary<Object, Object>();
        [SerializeField] private Dictionary<string, Object> m_References = new Dictionary<string, Object>();

        [NonSerialized] private PlayableGraph m_Graph;
        [NonSerialized] private Playable m_Root;
        [NonSerialized] private double m_Time;
        [NonSerialized] private PlayState m_State = PlayState.Paused;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayableAsset playableAsset
        {
            get { return m_PlayableAsset; }
            set
            {
                if (ReferenceEquals(m_PlayableAsset, value)) return;
                m_PlayableAsset = value;
                if (m_Graph.IsValid()) RebuildGraph();
            }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public DirectorWrapMode extrapolationMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public DirectorUpdateMode timeUpdateMode
        {
            get { return m_UpdateMode; }
            set { m_UpdateMode = value; }
        }

        public double initialTime
        {
            get { return m_InitialTime; }
            set { m_InitialTime = value; }
        }

        public double time
        {
            get { return m_Time; }
            set
            {
                m_Time = value;
                if (m_Root.IsValid()) m_Root.SetTime(value);
            }
        }

        public double duration
        {
            get
            {
                if (m_PlayableAsset == null) return 0.0;
                double d = m_PlayableAsset.duration;
                return double.IsInfinity(d) ? 0.0 : d;
            }
        }

        public PlayState state
        {
            get { return m_State; }
        }

        public PlayableGraph playableGraph
        {
            get { return m_Graph; }
        }

        // Bindings
        public void SetGenericBinding(Object key, Object value)
        {
            if ((object)key == null) return;
            m_Bindings[key] = value;
        }

        public Object GetGenericBinding(Object key)
        {
            Object value;
            return (object)key != null && m_Bindings.TryGetValue(key, out value) ? value : null;
        }

        public void ClearGenericBinding(Object key)
        {
            if ((object)key != null) m_Bindings.Remove(key);
        }

        public void SetReferenceValue(PropertyName id, Object value)
        {
            m_References[id.ToString()] = value;
        }

        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            Object value;
            idValid = m_References.TryGetValue(id.ToString(), out value);
            return value;
        }

        public void ClearReferenceValue(PropertyName id)
        {
            m_References.Remove(id.ToString());
        }

        // Playback
        /// <summary>Destroys the graph and builds a new one from the playable asset, at the current time.</summary>
        public void RebuildGraph()
        {
            if (m_Graph.IsValid()) m_Graph.Destroy();
            m_Root = Playable.Null;
            if (m_PlayableAsset == null) return;
            m_Graph = PlayableGraph.Create(name);
            m_Graph.SetResolver(this);
            m_Graph.SetTimeUpdateMode(m_UpdateMode);
            m_Root = m_PlayableAsset.CreatePlayable(m_Graph, gameObject);
            if (m_Root.IsNull()) return;
            m_Root.GetHandle().m_Node.TimeDriven = true;
            m_Root.SetTime(m_Time);
            m_Graph.AddRoot(m_Root, gameObject);
        }

        public void Play()
        {
            if (m_PlayableAsset == null)
            {
                Debug.LogWarning("No playable asset to play on " + name, this);
                return;
            }
            if (!m_Graph.IsValid()) RebuildGraph();
            m_State = PlayState.Playing;
            m_Graph.Play();
            m_Graph.Evaluate(0f);
            played?.Invoke(this);
        }

        public void Play(PlayableAsset asset)
        {
            playableAsset = asset;
            Play();
        }

        public void Play(PlayableAsset asset, DirectorWrapMode mode)
        {
            extrapolationMode = mode;
            Play(asset);
        }

        public void Pause()
        {
            if (m_State != PlayState.Playing) return;
            m_State = PlayState.Paused;
            paused?.Invoke(this);
        }

        public void Resume()
        {
            if (!m_Graph.IsValid()) return;
            m_State = PlayState.Playing;
            played?.Invoke(this);
        }

        /// <summary>Ends playback: the graph goes, the time returns to initialTime.</summary>
        public void Stop()
        {
            bool had = m_Graph.IsValid();
            if (had) m_Graph.Destroy();
            m_Root = Playable.Null;
            m_State = PlayState.Paused;
            m_Time = m_InitialTime;
            if (had) stopped?.Invoke(this);
        }

        /// <summary>Evaluates the graph at the current time without moving it on.</summary>
        public void Evaluate()
        {
            if (!m_Graph.IsValid()) RebuildGraph();
            if (m_Graph.IsValid()) m_Graph.Evaluate(0f);
        }

        public void DeferredEvaluate()
        {
            Evaluate();
        }

        private void OnEnable()
        {
            m_Time = m_InitialTime;
            if (m_PlayOnAwake && m_PlayableAsset != null) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        private void OnDestroy()
        {
            if (m_Graph.IsValid()) m_Graph.Destroy();
        }

        private void Update()
        {
            if (m_State != PlayState.Playing || !m_Graph.IsValid()) return;
            float dt;
            switch (m_UpdateMode)
            {
                case DirectorUpdateMode.Manual:
                    return;
                case DirectorUpdateMode.UnscaledGameTime:
                case DirectorUpdateMode.DSPClock:
                    dt = Time.unscaledDeltaTime;
                    break;
                default:
                    dt = Time.deltaTime;
                    break;
            }
            Tick(dt);
        }

        private void Tick(float dt)
        {
            double end = duration;
            m_Time += dt;
            if (m_Time >= end)
            {
                switch (m_WrapMode)
                {
                    case DirectorWrapMode.Loop:
                        m_Time = end > 0.0 ? m_Time % end : 0.0;
                        break;
                    case DirectorWrapMode.Hold:
                        m_Time = end;
                        break;
                    default:
                        // The last frame is shown, then playback ends.
                        m_Time = end;
                        m_Root.SetTime(m_Time);
                        m_Graph.Evaluate(dt);
                        Stop();
                        return;
                }
            }
            m_Root.SetTime(m_Time);
            m_Graph.Evaluate(dt);
        }
    }
}
