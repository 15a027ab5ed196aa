// Stand-in for UnityEngine.Playables' PlayableBehaviour and PlayableAsset: the script part of a playable, called by the graph, and the asset that makes playables for a graph.
using System;

namespace UnityEngine.Playables
{
    /// <summary>
    /// This lacks OnGraphStop and OnPlayableDestroy, which Unity's IPlayableBehaviour also
    /// declares.
    /// </summary>
    public interface IPlayableBehaviour
    {
        void OnGraphStart(Playable playable);
        void OnPlayableCreate(Playable playable);
        void OnBehaviourPlay(Playable playable, FrameData info);
        void OnBehaviourPause(Playable playable, FrameData info);
        void PrepareFrame(Playable playable, FrameData info);
        void ProcessFrame(Playable playable, FrameData info, object playerData);
    }

    [Serializable]
    public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
    {
        public virtual void OnGraphStart(Playable playable)
        {
        }

        public virtual void OnPlayableCreate(Playable playable)
        {
        }

        public virtual void OnBehaviourPlay(Playable playable, FrameData info)
        {
        }

        public virtual void OnBehaviourPause(Playable playable, FrameData info)
        {
        }

        public virtual void PrepareFrame(Playable playable, FrameData info)
        {
        }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }

    public interface IPlayableAsset
    {
        Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    [Serializable]
    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }
}
