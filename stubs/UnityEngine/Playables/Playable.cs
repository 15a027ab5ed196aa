// Stand-in for UnityEngine.Playables' Playable, ScriptPlayable<T>, FrameData and the PlayableExtensions: nodes of a PlayableGraph with weighted inputs, a local time, a duration and a play state; a script playable carries its PlayableBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1 }

    /// <summary>One node of a graph (the stand-in's own data behind a Playable).</summary>
    internal sealed class PlayableNode
    {
        internal PlayableGraph.GraphData Graph;
        internal readonly List<PlayableNode> Inputs = new List<PlayableNode>();
        internal readonly List<float> Weights = new List<float>();
        internal readonly List<PlayableNode> Outputs = new List<PlayableNode>();
        internal double Time;
        internal double Duration = double.MaxValue;
        internal double Speed = 1.0;
        internal PlayState State = PlayState.Playing;
        internal bool Done;
        internal bool Valid = true;
        internal IPlayableBehaviour Behaviour;
        internal bool BehaviourPlaying;
        // Set when something else (the director, a timeline) sets this node's time each frame.
        internal bool TimeDriven;
        // What ProcessFrame receives as playerData for this node and its inputs (null: the output's).
        internal object PlayerData;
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

        public bool IsValid()
        {
            return m_Node != null && m_Node.Valid && m_Node.Graph != null && m_Node.Graph.Valid;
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

        public bool IsPlayableOfType<T>() where T : struct, IPlayable
        {
            if (Node == null) return false;
            if (typeof(T) == typeof(Playable)) return true;
            Type t = typeof(T);
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ScriptPlayable<>) && Node.Behaviour != null && t.GetGenericArguments()[0].IsInstanceOfType(Node.Behaviour);
        }

        public Type GetPlayableType()
        {
            return Node != null && Node.Behaviour != null ? typeof(ScriptPlayable<>).MakeGenericType(Node.Behaviour.GetType()) : typeof(Playable);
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

        public static ScriptPlayable<T> Null
        {
            get { return new ScriptPlayable<T>(PlayableHandle.Null); }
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

    public enum FrameDataEvaluationType { Evaluate = 0, Playback = 1 }

    public struct FrameData
    {
        internal ulong m_FrameID;
        internal double m_DeltaTime;
        internal float m_Weight;
        internal float m_EffectiveWeight;
        internal double m_EffectiveSpeed;
        internal FrameDataEvaluationType m_EvaluationType;
        internal PlayState m_EffectivePlayState;
        internal bool m_SeekOccurred;
        internal bool m_TimeLooped;
        internal bool m_TimeHeld;

        public ulong frameId
        {
            get { return m_FrameID; }
        }

        /// <summary>Seconds this frame moves the playable on (its speed included).</summary>
        public float deltaTime
        {
            get { return (float)m_DeltaTime; }
        }

        /// <summary>The weight of the connection into this playable.</summary>
        public float weight
        {
            get { return m_Weight; }
        }

        /// <summary>The product of the weights from the output down to this playable.</summary>
        public float effectiveWeight
        {
            get { return m_EffectiveWeight; }
        }

        public float effectiveSpeed
        {
            get { return (float)m_EffectiveSpeed; }
        }

        public FrameDataEvaluationType evaluationType
        {
            get { return m_EvaluationType; }
        }

        public PlayState effectivePlayState
        {
            get { return m_EffectivePlayState; }
        }

        public bool seekOccurred
        {
            get { return m_SeekOccurred; }
        }

        public bool timeLooped
        {
            get { return m_TimeLooped; }
        }

        public bool timeHeld
        {
            get { return m_TimeHeld; }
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

        public static bool IsNull<U>(this U playable) where U : struct, IPlayable
        {
            return playable.GetHandle().m_Node == null;
        }

        public static bool IsValid<U>(this U playable) where U : struct, IPlayable
        {
            return playable.GetHandle().IsValid();
        }

        public static void Destroy<U>(this U playable) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            node.Graph.DestroyNode(node);
        }

        public static PlayableGraph GetGraph<U>(this U playable) where U : struct, IPlayable
        {
            return new PlayableGraph(NodeOf(playable).Graph);
        }

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).Inputs.Count;
        }

        public static void SetInputCount<U>(this U playable, int value) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            while (node.Inputs.Count < value)
            {
                node.Inputs.Add(null);
                node.Weights.Add(0f);
            }
            while (node.Inputs.Count > value)
            {
                int last = node.Inputs.Count - 1;
                node.Inputs[last]?.Outputs.Remove(node);
                node.Inputs.RemoveAt(last);
                node.Weights.RemoveAt(last);
            }
        }

        public static int GetOutputCount<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).Outputs.Count;
        }

        public static Playable GetInput<U>(this U playable, int inputPort) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            return inputPort >= 0 && inputPort < node.Inputs.Count && node.Inputs[inputPort] != null ? new Playable(node.Inputs[inputPort]) : Playable.Null;
        }

        public static Playable GetOutput<U>(this U playable, int outputPort) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            return outputPort >= 0 && outputPort < node.Outputs.Count ? new Playable(node.Outputs[outputPort]) : Playable.Null;
        }

        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            return inputIndex >= 0 && inputIndex < node.Weights.Count ? node.Weights[inputIndex] : 0f;
        }

        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            if (inputIndex < 0 || inputIndex >= node.Weights.Count) throw new ArgumentOutOfRangeException(nameof(inputIndex));
            node.Weights[inputIndex] = weight;
        }

        public static void SetInputWeight<U, V>(this U playable, V input, float weight) where U : struct, IPlayable where V : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            int i = node.Inputs.IndexOf(input.GetHandle().m_Node);
            if (i >= 0) node.Weights[i] = weight;
        }

        public static void ConnectInput<U, V>(this U playable, int inputIndex, V sourcePlayable, int sourceOutputIndex) where U : struct, IPlayable where V : struct, IPlayable
        {
            ConnectInput(playable, inputIndex, sourcePlayable, sourceOutputIndex, 0f);
        }

        public static void ConnectInput<U, V>(this U playable, int inputIndex, V sourcePlayable, int sourceOutputIndex, float weight) where U : struct, IPlayable where V : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            PlayableNode source = NodeOf(sourcePlayable);
            while (node.Inputs.Count <= inputIndex)
            {
                node.Inputs.Add(null);
                node.Weights.Add(0f);
            }
            node.Inputs[inputIndex]?.Outputs.Remove(node);
            node.Inputs[inputIndex] = source;
            node.Weights[inputIndex] = weight;
            source.Outputs.Add(node);
        }

        public static int AddInput<U, V>(this U playable, V sourcePlayable, int sourceOutputIndex, float weight = 0f) where U : struct, IPlayable where V : struct, IPlayable
        {
            int index = NodeOf(playable).Inputs.Count;
            ConnectInput(playable, index, sourcePlayable, sourceOutputIndex, weight);
            return index;
        }

        public static void DisconnectInput<U>(this U playable, int inputPort) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            if (inputPort < 0 || inputPort >= node.Inputs.Count) return;
            node.Inputs[inputPort]?.Outputs.Remove(node);
            node.Inputs[inputPort] = null;
        }

        public static double GetTime<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).Time;
        }

        public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable
        {
            NodeOf(playable).Time = value;
        }

        public static double GetDuration<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).Duration;
        }

        public static void SetDuration<U>(this U playable, double value) where U : struct, IPlayable
        {
            NodeOf(playable).Duration = value;
        }

        public static double GetSpeed<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).Speed;
        }

        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable
        {
            NodeOf(playable).Speed = value;
        }

        public static bool IsDone<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).Done;
        }

        public static void SetDone<U>(this U playable, bool value) where U : struct, IPlayable
        {
            NodeOf(playable).Done = value;
        }

        public static PlayState GetPlayState<U>(this U playable) where U : struct, IPlayable
        {
            return NodeOf(playable).State;
        }

        /// <summary>Playing again: its behaviour gets OnBehaviourPlay at the next evaluation.</summary>
        public static void Play<U>(this U playable) where U : struct, IPlayable
        {
            NodeOf(playable).State = PlayState.Playing;
        }

        /// <summary>Paused: a playing behaviour gets OnBehaviourPause now.</summary>
        public static void Pause<U>(this U playable) where U : struct, IPlayable
        {
            PlayableNode node = NodeOf(playable);
            node.State = PlayState.Paused;
            node.Graph.PauseBehaviour(node, new FrameData { m_EffectivePlayState = PlayState.Paused });
        }
    }
}
