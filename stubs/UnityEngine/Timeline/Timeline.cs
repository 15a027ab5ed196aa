// Stand-in for UnityEngine.Timeline's track side: TrackClipTypeAttribute, TimelineClip (a clip's start and end) and TrackAsset, a track of clips whose CreateTrackMixer makes the playable that mixes its clips' playables.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{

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

    [Serializable]
    public class TimelineClip
    {
        [SerializeField] private double m_Start;
        [SerializeField] private double m_Duration = 5.0;

        internal TimelineClip()
        {
        }

        public double start
        {
            get { return m_Start; }
            set { m_Start = Math.Max(0.0, value); }
        }

        public double end
        {
            get { return m_Start + m_Duration; }
        }
    }

    [Serializable]
    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField] private List<TimelineClip> m_Clips = new List<TimelineClip>();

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
    }
}
