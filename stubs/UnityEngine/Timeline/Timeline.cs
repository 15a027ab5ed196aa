// Stand-in for UnityEngine.Timeline: a TimelineAsset holds tracks of clips; played by a PlayableDirector it builds one mixer per track (TrackAsset.CreateTrackMixer) fed by the clips' playables, and each frame weights every clip by the time (1 inside it, easing in and out) and sets its local time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps
    {
        None = 0,
        Looping = 1,
        Extrapolation = 2,
        ClipIn = 4,
        SpeedMultiplier = 8,
        Blending = 16,
        All = Looping | Extrapolation | ClipIn | SpeedMultiplier | Blending
    }

    [Flags]
    public enum TrackBindingFlags
    {
        None = 0,
        AllowCreateComponent = 1,
        All = AllowCreateComponent
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    /// <summary>The clip asset types a track holds.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public readonly Type inspectedType;
        public readonly bool allowAutoCreate;

        public TrackClipTypeAttribute(Type clipClass) : this(clipClass, true)
        {
        }

        public TrackClipTypeAttribute(Type clipClass, bool allowAutoCreate)
        {
            inspectedType = clipClass;
            this.allowAutoCreate = allowAutoCreate;
        }
    }

    /// <summary>The type of object a track binds to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public readonly Type type;
        public readonly TrackBindingFlags flags;

        public TrackBindingTypeAttribute(Type type) : this(type, TrackBindingFlags.All)
        {
        }

        public TrackBindingTypeAttribute(Type type, TrackBindingFlags flags)
        {
            this.type = type;
            this.flags = flags;
        }
    }

    /// <summary>The track's colour in the editor.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        private readonly Color m_Color;

        public TrackColorAttribute(float r, float g, float b)
        {
            m_Color = new Color(r, g, b);
        }

        public Color color
        {
            get { return m_Color; }
        }
    }

    [Serializable]
    public class TimelineClip
    {
        [SerializeField] private double m_Start;
        [SerializeField] private double m_Duration = 5.0;
        [SerializeField] private double m_ClipIn;
        [SerializeField] private double m_TimeScale = 1.0;
        [SerializeField] private double m_EaseInDuration;
        [SerializeField] private double m_EaseOutDuration;
        [SerializeField] private Object m_Asset;
        [SerializeField] private string m_DisplayName = "";
        [NonSerialized] internal TrackAsset m_ParentTrack;

        internal TimelineClip()
        {
        }

        public double start
        {
            get { return m_Start; }
            set { m_Start = Math.Max(0.0, value); }
        }

        public double duration
        {
            get { return m_Duration; }
            set { m_Duration = Math.Max(0.0, value); }
        }

        public double end
        {
            get { return m_Start + m_Duration; }
        }

        public double clipIn
        {
            get { return m_ClipIn; }
            set { m_ClipIn = Math.Max(0.0, value); }
        }

        public double timeScale
        {
            get { return m_TimeScale; }
            set { m_TimeScale = value <= 0.0 ? 1.0 : value; }
        }

        public double easeInDuration
        {
            get { return m_EaseInDuration; }
            set { m_EaseInDuration = Math.Max(0.0, Math.Min(value, m_Duration)); }
        }

        public double easeOutDuration
        {
            get { return m_EaseOutDuration; }
            set { m_EaseOutDuration = Math.Max(0.0, Math.Min(value, m_Duration)); }
        }

        public Object asset
        {
            get { return m_Asset; }
            set { m_Asset = value; }
        }

        public Object underlyingAsset
        {
            get { return m_Asset; }
            set { m_Asset = value; }
        }

        public string displayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value ?? ""; }
        }

        public TrackAsset parentTrack
        {
            get { return m_ParentTrack; }
        }

        public ClipCaps clipCaps
        {
            get { return m_Asset is ITimelineClipAsset c ? c.clipCaps : ClipCaps.None; }
        }

        /// <summary>The clip's own time at the timeline's time.</summary>
        public double ToLocalTime(double time)
        {
            return (time - m_Start) * m_TimeScale + m_ClipIn;
        }

        /// <summary>The clip's weight at the timeline's time: 0 outside it, rising over the ease in and falling over the ease out.</summary>
        public float EvaluateMixIn(double time)
        {
            if (time < m_Start || time >= end) return 0f;
            if (m_EaseInDuration > 0.0 && time < m_Start + m_EaseInDuration) return (float)((time - m_Start) / m_EaseInDuration);
            return 1f;
        }

        public float EvaluateMixOut(double time)
        {
            if (time < m_Start || time >= end) return 0f;
            if (m_EaseOutDuration > 0.0 && time > end - m_EaseOutDuration) return (float)((end - time) / m_EaseOutDuration);
            return 1f;
        }

        internal float Weight(double time)
        {
            return EvaluateMixIn(time) * EvaluateMixOut(time);
        }
    }

    [Serializable]
    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField] private List<TimelineClip> m_Clips = new List<TimelineClip>();
        [SerializeField] private bool m_Muted;
        [NonSerialized] internal TimelineAsset m_Timeline;

        public bool muted
        {
            get { return m_Muted; }
            set { m_Muted = value; }
        }

        public TimelineAsset timelineAsset
        {
            get { return m_Timeline; }
        }

        public bool hasClips
        {
            get { return m_Clips.Count > 0; }
        }

        public IEnumerable<TimelineClip> GetClips()
        {
            return m_Clips.ToArray();
        }

        public double start
        {
            get { return m_Clips.Count == 0 ? 0.0 : m_Clips.Min(c => c.start); }
        }

        public double end
        {
            get { return m_Clips.Count == 0 ? 0.0 : m_Clips.Max(c => c.end); }
        }

        public override double duration
        {
            get { return end - start; }
        }

        /// <summary>Makes a clip holding a new asset of type T, placed after the last clip.</summary>
        public TimelineClip CreateClip<T>() where T : ScriptableObject, IPlayableAsset
        {
            T asset = ScriptableObject.CreateInstance<T>();
            TimelineClip clip = new TimelineClip { asset = asset, displayName = typeof(T).Name };
            double d = asset.duration;
            if (!double.IsInfinity(d) && d > 0.0) clip.duration = d;
            clip.start = end;
            AddClip(clip);
            return clip;
        }

        public TimelineClip CreateDefaultClip()
        {
            TrackClipTypeAttribute attr = GetType().GetCustomAttributes(typeof(TrackClipTypeAttribute), true).Cast<TrackClipTypeAttribute>().FirstOrDefault();
            if (attr == null) return null;
            ScriptableObject asset = ScriptableObject.CreateInstance(attr.inspectedType);
            TimelineClip clip = new TimelineClip { asset = asset, displayName = attr.inspectedType.Name, start = end };
            AddClip(clip);
            return clip;
        }

        private void AddClip(TimelineClip clip)
        {
            clip.m_ParentTrack = this;
            m_Clips.Add(clip);
        }

        public bool DeleteClip(TimelineClip clip)
        {
            return m_Clips.Remove(clip);
        }

        /// <summary>The playable that mixes the clips' playables (connected as its inputs); a plain playable unless the track makes its own.</summary>
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(graph, inputCount);
        }

        /// <summary>A track is played through its timeline; on its own it makes no playable.</summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
        {
            return Playable.Null;
        }

        internal IList<TimelineClip> Clips
        {
            get { return m_Clips; }
        }
    }

    [Serializable]
    public class TimelineAsset : PlayableAsset
    {
        public enum DurationMode { BasedOnClips = 0, FixedLength = 1 }

        [SerializeField] private List<TrackAsset> m_Tracks = new List<TrackAsset>();
        [SerializeField] private DurationMode m_DurationMode = DurationMode.BasedOnClips;
        [SerializeField] private double m_FixedDuration;

        public DurationMode durationMode
        {
            get { return m_DurationMode; }
            set { m_DurationMode = value; }
        }

        public double fixedDuration
        {
            get { return m_FixedDuration; }
            set { m_FixedDuration = Math.Max(0.0, value); }
        }

        /// <summary>The end of the last clip, or the fixed length.</summary>
        public override double duration
        {
            get
            {
                if (m_DurationMode == DurationMode.FixedLength) return m_FixedDuration;
                return m_Tracks.Count == 0 ? 0.0 : m_Tracks.Max(t => t.end);
            }
        }

        public int outputTrackCount
        {
            get { return m_Tracks.Count; }
        }

        public int rootTrackCount
        {
            get { return m_Tracks.Count; }
        }

        public IEnumerable<TrackAsset> GetOutputTracks()
        {
            return m_Tracks.ToArray();
        }

        public IEnumerable<TrackAsset> GetRootTracks()
        {
            return m_Tracks.ToArray();
        }

        public TrackAsset GetOutputTrack(int index)
        {
            return m_Tracks[index];
        }

        public T CreateTrack<T>(string name) where T : TrackAsset, new()
        {
            return CreateTrack<T>(null, name);
        }

        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new()
        {
            T track = ScriptableObject.CreateInstance<T>();
            track.name = name ?? typeof(T).Name;
            track.m_Timeline = this;
            m_Tracks.Add(track);
            return track;
        }

        public bool DeleteTrack(TrackAsset track)
        {
            return m_Tracks.Remove(track);
        }

        /// <summary>The timeline's playable: the track mixers as its inputs, each fed by its clips' playables; the owner's PlayableDirector gives each track its binding.</summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
        {
            ScriptPlayable<TimelinePlayable> root = ScriptPlayable<TimelinePlayable>.Create(graph);
            TimelinePlayable driver = root.GetBehaviour();
            PlayableDirector director = go != null ? go.GetComponent<PlayableDirector>() : null;
            foreach (TrackAsset track in m_Tracks)
            {
                if (track == null || track.muted) continue;
                track.m_Timeline = this;
                TimelineClip[] clips = track.Clips.Where(c => c.asset is IPlayableAsset).ToArray();
                Playable mixer = track.CreateTrackMixer(graph, go, clips.Length);
                if (mixer.IsNull()) continue;
                mixer.GetHandle().m_Node.TimeDriven = true;
                Object binding = director != null ? director.GetGenericBinding(track) : null;
                mixer.GetHandle().m_Node.PlayerData = binding;
                var entry = new TimelinePlayable.Track { Mixer = mixer };
                for (int i = 0; i < clips.Length; i++)
                {
                    Playable clipPlayable = ((IPlayableAsset)clips[i].asset).CreatePlayable(graph, go);
                    if (clipPlayable.IsNull()) continue;
                    clipPlayable.GetHandle().m_Node.TimeDriven = true;
                    clipPlayable.SetDuration(clips[i].duration);
                    // Clips wait, paused, until the time reaches them.
                    clipPlayable.GetHandle().m_Node.State = PlayState.Paused;
                    mixer.ConnectInput(i, clipPlayable, 0, 0f);
                    entry.Clips.Add((clips[i], i, clipPlayable));
                }
                root.AddInput(mixer, 0, 1f);
                driver.Tracks.Add(entry);
            }
            root.SetDuration(duration);
            return root;
        }
    }

    /// <summary>The timeline's root behaviour: before each frame it sets every clip's weight in its mixer, plays the clips the time is in, pauses the others and sets their local time.</summary>
    internal sealed class TimelinePlayable : PlayableBehaviour
    {
        internal sealed class Track
        {
            public Playable Mixer;
            public readonly List<(TimelineClip Clip, int Port, Playable Playable)> Clips = new List<(TimelineClip, int, Playable)>();
        }

        internal readonly List<Track> Tracks = new List<Track>();

        public override void PrepareFrame(Playable playable, FrameData info)
        {
            double time = playable.GetTime();
            foreach (Track track in Tracks)
            {
                if (!track.Mixer.IsValid()) continue;
                track.Mixer.SetTime(time);
                foreach (var entry in track.Clips)
                {
                    if (!entry.Playable.IsValid()) continue;
                    bool inside = time >= entry.Clip.start && time < entry.Clip.end;
                    track.Mixer.SetInputWeight(entry.Port, entry.Clip.Weight(time));
                    if (inside)
                    {
                        entry.Playable.SetTime(entry.Clip.ToLocalTime(time));
                        if (entry.Playable.GetPlayState() != PlayState.Playing) entry.Playable.Play();
                    }
                    else if (entry.Playable.GetPlayState() == PlayState.Playing)
                    {
                        entry.Playable.Pause();
                    }
                }
            }
        }
    }
}
