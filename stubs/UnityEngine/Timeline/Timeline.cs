// Stand-in for UnityEngine.Timeline's track side: TrackClipTypeAttribute and TrackAsset, a track of clips whose CreateTrackMixer makes the playable that mixes its clips' playables.
using System;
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
    public abstract class TrackAsset : PlayableAsset
    {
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
