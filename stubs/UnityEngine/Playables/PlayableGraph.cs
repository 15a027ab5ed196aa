// Stand-in for UnityEngine.Playables.PlayableGraph: owns its playables and its outputs; Evaluate(deltaTime) moves the playing nodes' time on and calls their behaviours (OnBehaviourPlay, PrepareFrame from the outputs down, then ProcessFrame from the inputs up), as Unity's graph does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

    public struct PlayableGraph
    {
        internal sealed class GraphData
        {
            internal string Name;
            internal bool Valid = true;
            internal bool Playing;
            internal bool Started;
            internal ulong FrameId;
            internal IExposedPropertyTable Resolver;
            internal DirectorUpdateMode UpdateMode = DirectorUpdateMode.GameTime;
            internal readonly List<PlayableNode> Nodes = new List<PlayableNode>();
            internal readonly List<PlayableNode> Roots = new List<PlayableNode>();
            internal readonly List<object> RootData = new List<object>();

            internal void DestroyNode(PlayableNode node)
            {
                if (!node.Valid) return;
                node.Valid = false;
                node.Behaviour?.OnPlayableDestroy(new Playable(node));
                foreach (PlayableNode output in node.Outputs)
                {
                    int i = output.Inputs.IndexOf(node);
                    if (i >= 0) output.Inputs[i] = null;
                }
                foreach (PlayableNode input in node.Inputs)
                {
                    input?.Outputs.Remove(node);
                }
                Nodes.Remove(node);
                int r = Roots.IndexOf(node);
                if (r >= 0)
                {
                    Roots.RemoveAt(r);
                    RootData.RemoveAt(r);
                }
            }

            internal void PauseBehaviour(PlayableNode node, FrameData info)
            {
                if (node.Behaviour == null || !node.BehaviourPlaying) return;
                node.BehaviourPlaying = false;
                node.Behaviour.OnBehaviourPause(new Playable(node), info);
            }
        }

        private readonly GraphData m_Data;

        internal PlayableGraph(GraphData data)
        {
            m_Data = data;
        }

        internal GraphData Data
        {
            get { return m_Data; }
        }

        public static PlayableGraph Create()
        {
            return Create(null);
        }

        public static PlayableGraph Create(string name)
        {
            return new PlayableGraph(new GraphData { Name = name });
        }

        internal PlayableNode CreateNode(IPlayableBehaviour behaviour, int inputCount)
        {
            if (!IsValid()) throw new InvalidOperationException("This PlayableGraph is not valid.");
            PlayableNode node = new PlayableNode { Graph = m_Data, Behaviour = behaviour };
            for (int i = 0; i < inputCount; i++)
            {
                node.Inputs.Add(null);
                node.Weights.Add(0f);
            }
            m_Data.Nodes.Add(node);
            return node;
        }

        /// <summary>Makes the playable an output of the graph (Unity's PlayableOutput, reduced to its source and its user data).</summary>
        internal void AddRoot(Playable playable, object userData)
        {
            m_Data.Roots.Add(playable.Node);
            m_Data.RootData.Add(userData);
        }

        public bool IsValid()
        {
            return m_Data != null && m_Data.Valid;
        }

        public bool IsPlaying()
        {
            return IsValid() && m_Data.Playing;
        }

        public bool IsDone()
        {
            return IsValid() && m_Data.Roots.All(r => r.Done);
        }

        public string GetEditorName()
        {
            return m_Data != null ? m_Data.Name : null;
        }

        public IExposedPropertyTable GetResolver()
        {
            return m_Data != null ? m_Data.Resolver : null;
        }

        public void SetResolver(IExposedPropertyTable value)
        {
            if (m_Data != null) m_Data.Resolver = value;
        }

        public DirectorUpdateMode GetTimeUpdateMode()
        {
            return m_Data != null ? m_Data.UpdateMode : DirectorUpdateMode.GameTime;
        }

        public void SetTimeUpdateMode(DirectorUpdateMode value)
        {
            if (m_Data != null) m_Data.UpdateMode = value;
        }

        public int GetPlayableCount()
        {
            return IsValid() ? m_Data.Nodes.Count : 0;
        }

        public int GetRootPlayableCount()
        {
            return IsValid() ? m_Data.Roots.Count : 0;
        }

        public Playable GetRootPlayable(int index)
        {
            return IsValid() && index >= 0 && index < m_Data.Roots.Count ? new Playable(m_Data.Roots[index]) : Playable.Null;
        }

        public int GetOutputCount()
        {
            return GetRootPlayableCount();
        }

        /// <summary>Starts the graph: OnGraphStart to every behaviour the first time.</summary>
        public void Play()
        {
            if (!IsValid()) return;
            m_Data.Playing = true;
            Start();
        }

        /// <summary>Stops the graph: OnBehaviourPause to the playing behaviours, then OnGraphStop.</summary>
        public void Stop()
        {
            if (!IsValid() || !m_Data.Started) return;
            m_Data.Playing = false;
            m_Data.Started = false;
            foreach (PlayableNode node in m_Data.Nodes.ToArray())
            {
                m_Data.PauseBehaviour(node, new FrameData { m_EffectivePlayState = PlayState.Paused });
            }
            foreach (PlayableNode node in m_Data.Nodes.ToArray())
            {
                node.Behaviour?.OnGraphStop(new Playable(node));
            }
        }

        private void Start()
        {
            if (m_Data.Started) return;
            m_Data.Started = true;
            foreach (PlayableNode node in m_Data.Nodes.ToArray())
            {
                node.Behaviour?.OnGraphStart(new Playable(node));
            }
        }

        public void Destroy()
        {
            if (!IsValid()) return;
            Stop();
            foreach (PlayableNode node in m_Data.Nodes.ToArray()) m_Data.DestroyNode(node);
            m_Data.Valid = false;
        }

        public void Evaluate()
        {
            Evaluate(0f);
        }

        /// <summary>One frame of deltaTime seconds through every output.</summary>
        public void Evaluate(float deltaTime)
        {
            if (!IsValid()) return;
            Start();
            m_Data.FrameId++;
            for (int i = 0; i < m_Data.Roots.Count; i++)
            {
                PlayableNode root = m_Data.Roots[i];
                if (root == null || !root.Valid) continue;
                var order = new List<(PlayableNode Node, FrameData Info, object PlayerData)>();
                Prepare(root, 1f, 1f, 1.0, deltaTime, m_Data.RootData[i], order, new HashSet<PlayableNode>());
                // ProcessFrame runs inputs first, so a mixer sees its inputs already processed.
                for (int k = order.Count - 1; k >= 0; k--)
                {
                    var entry = order[k];
                    if (entry.Node.Valid && entry.Node.State == PlayState.Playing && entry.Node.Behaviour != null)
                    {
                        entry.Node.Behaviour.ProcessFrame(new Playable(entry.Node), entry.Info, entry.PlayerData);
                    }
                }
            }
        }

        private void Prepare(PlayableNode node, float weight, float effectiveWeight, double parentSpeed, float deltaTime, object playerData, List<(PlayableNode, FrameData, object)> order, HashSet<PlayableNode> seen)
        {
            if (node == null || !node.Valid || !seen.Add(node)) return;
            if (node.PlayerData != null) playerData = node.PlayerData;
            double speed = parentSpeed * node.Speed;
            FrameData info = new FrameData
            {
                m_FrameID = m_Data.FrameId,
                m_DeltaTime = node.State == PlayState.Playing ? deltaTime * speed : 0.0,
                m_Weight = weight,
                m_EffectiveWeight = effectiveWeight,
                m_EffectiveSpeed = speed,
                m_EvaluationType = m_Data.Playing ? FrameDataEvaluationType.Playback : FrameDataEvaluationType.Evaluate,
                m_EffectivePlayState = node.State
            };
            if (node.State == PlayState.Playing)
            {
                if (!node.TimeDriven) node.Time += deltaTime * node.Speed;
                if (node.Behaviour != null)
                {
                    if (!node.BehaviourPlaying)
                    {
                        node.BehaviourPlaying = true;
                        node.Behaviour.OnBehaviourPlay(new Playable(node), info);
                    }
                    node.Behaviour.PrepareFrame(new Playable(node), info);
                }
            }
            order.Add((node, info, playerData));
            for (int i = 0; i < node.Inputs.Count; i++)
            {
                float w = node.Weights[i];
                Prepare(node.Inputs[i], w, effectiveWeight * w, speed, deltaTime, playerData, order, seen);
            }
        }
    }
}
