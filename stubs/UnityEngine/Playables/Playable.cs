// Stand-in for UnityEngine.Playables' Playable, ScriptPlayable<T>, FrameData and the PlayableExtensions: nodes of a PlayableGraph with weighted inputs, a local time, a duration and a play state; a script playable carries its PlayableBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{

    /// <summary>One node of a graph (the stand-in's own data behind a Playable).</summary>
    internal sealed class PlayableNode
    {
        internal PlayableGraph.GraphData Graph;
        internal readonly List<PlayableNode> Inputs = new List<PlayableNode>();
        internal readonly List<float> Weights = new List<float>();
        internal double Time;
        internal bool Valid = true;
        internal bool Playing;
        internal IPlayableBehaviour Behaviour;
    }

    public struct PlayableHandle : IEquatable<PlayableHandle>
    {
        internal PlayableNode m_Node;

        internal PlayableHandle(PlayableNode node)
        {
            m_Node = node;
        }

        public static PlayableHandle Null
        {
            get { return new PlayableHandle(); }
        }

        public bool Equals(PlayableHandle other)
        {
            return ReferenceEquals(m_Node, other.m_Node);
        }

        public override bool Equals(object obj)
        {
            return obj is PlayableHandle other && Equals(other);
        }

        public override int GetHashCode()
        {
            return m_Node == null ? 0 : m_Node.GetHashCode();
        }

        public static bool operator ==(PlayableHandle x, PlayableHandle y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(PlayableHandle x, PlayableHandle y)
        {
            return !x.Equals(y);
        }
    }

    public interface IPlayable
    {
        PlayableHandle GetHandle();
    }

    public struct Playable : IPlayable, IEquatable<Playable>
    {
        private readonly PlayableHandle m_Handle;

        internal Playable(PlayableHandle handle)
        {
            m_Handle = handle;
        }

        internal Playable(PlayableNode node) : this(new PlayableHandle(node))
        {
        }

        public static Playable Null
        {
            get { return new Playable(PlayableHandle.Null); }
        }

        /// <summary>A plain node with inputCount empty inputs.</summary>
        public static Playable Create(PlayableGraph graph, int inputCount = 0)
        {
            return new Playable(graph.CreateNode(null, inputCount));
        }

        internal PlayableNode Node
        {
            get { return m_Handle.m_Node; }
        }

        public PlayableHandle GetHandle()
        {
            return m_Handle;
        }

        public bool Equals(Playable other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object obj)
        {
            return obj is Playable other && Equals(other);
        }

        public override int GetHashCode()
        {
            return m_Handle.GetHashCode();
        }
    }

    public struct ScriptPlayable<T> : IPlayable, IEquatable<ScriptPlayable<T>> where T : class, IPlayableBehaviour, new()
    {
        private readonly PlayableHandle m_Handle;

        internal ScriptPlayable(PlayableHandle handle)
        {
            m_Handle = handle;
        }

        /// <summary>A node carrying a new T, with inputCount empty inputs.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return Create(graph, null, inputCount);
        }

        /// <summary>A node carrying a clone of the template (or a new T), with inputCount empty inputs.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T behaviour;
            if (template == null) behaviour = new T();
            else if (template is ICloneable cloneable) behaviour = (T)cloneable.Clone();
            else behaviour = template;
            PlayableNode node = graph.CreateNode(behaviour, inputCount);
            ScriptPlayable<T> playable = new ScriptPlayable<T>(new PlayableHandle(node));
            behaviour.OnPlayableCreate(playable);
            return playable;
        }

        public PlayableHandle GetHandle()
        {
            return m_Handle;
        }

        public T GetBehaviour()
        {
            return m_Handle.m_Node == null ? null : m_Handle.m_Node.Behaviour as T;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable)
        {
            return new Playable(playable.m_Handle);
        }

        /// <summary>Throws InvalidCastException when the node carries no T, as Unity.</summary>
        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            PlayableNode node = playable.Node;
            if (node != null && !(node.Behaviour is T))
            {
                throw new InvalidCastException("Can't set handle: the playable is not a ScriptPlayable<" + typeof(T).Name + ">");
            }
            return new ScriptPlayable<T>(playable.GetHandle());
        }

        public bool Equals(ScriptPlayable<T> other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object obj)
        {
            return obj is ScriptPlayable<T> other && Equals(other);
        }

        public override int GetHashCode()
        {
            return m_Handle.GetHashCode();
        }
    }

    public struct FrameData
    {
        internal float m_EffectiveWeight;

        /// <summary>The product of the weights from the output down to this playable.</summary>
        public float effectiveWeight
        {
            get { return m_EffectiveWeight; }
        }
    }

    public static class PlayableExtensions
    {
        private static PlayableNode NodeOf<U>(U playable) where U : struct, IPlayable
        {
            PlayableNode node = playable.GetHandle().m_Node;
            if (node == null || !node.Valid) throw new InvalidOperationException("This PlayableHandle is not valid.");
            return node;
        }

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).Inputs.Count;
        }

        public static Playable GetInput<U>(this U playable, int inputPort) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            return inputPort >= 0 && inputPort < node.Inputs.Count && node.Inputs[inputPort] != null ? new Playable(node.Inputs[inputPort]) : Playable.Null;
        }

        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            return inputIndex >= 0 && inputIndex < node.Weights.Count ? node.Weights[inputIndex] : 0f;
        }

        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            if (inputIndex >= 0 && inputIndex < node.Weights.Count) node.Weights[inputIndex] = weight;
        }

        public static double GetTime<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).Time;
        }
    }
}
