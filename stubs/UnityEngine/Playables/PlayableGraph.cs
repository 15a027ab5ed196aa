// Stand-in for UnityEngine.Playables.PlayableGraph: owns its playables and its outputs; Evaluate(deltaTime) moves the playing nodes' time on and calls their behaviours (OnBehaviourPlay, PrepareFrame from the outputs down, then ProcessFrame from the inputs up), as Unity's graph does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{

    public struct PlayableGraph
    {
        internal sealed class GraphData
        {
            internal bool Valid = true;
            internal bool Started;
            internal IExposedPropertyTable Resolver;
            internal readonly List<PlayableNode> Nodes = new List<PlayableNode>();
        }

        private readonly GraphData m_Data;

        internal PlayableGraph(GraphData data)
        {
            m_Data = data;
        }

        public static PlayableGraph Create()
        {
            return new PlayableGraph(new GraphData());
        }

        /// <summary>Feeds the source into the destination's input port (weight 0 until set).</summary>
        public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort) where U : struct, IPlayable where V : struct, IPlayable
        {
            PlayableNode input = source.GetHandle().m_Node;
            PlayableNode node = destination.GetHandle().m_Node;
            if (input == null || node == null || destinationInputPort < 0 || destinationInputPort >= node.Inputs.Count) return false;
            node.Inputs[destinationInputPort] = input;
            return true;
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

        public bool IsValid()
        {
            return m_Data != null && m_Data.Valid;
        }

        public IExposedPropertyTable GetResolver()
        {
            return m_Data != null ? m_Data.Resolver : null;
        }

        /// <summary>One frame of deltaTime seconds from the playables that feed no other (the graph's outputs): moves their time on, calls OnBehaviourPlay the first time and PrepareFrame from the outputs down, then ProcessFrame from the inputs up, each with its weight multiplied down from the output.</summary>
        public void Evaluate(float deltaTime = 0f)
        {
            Start();
            List<PlayableNode> nodes = m_Data.Nodes;
            var order = new List<(PlayableNode Node, FrameData Info)>();
            foreach (PlayableNode root in nodes.Where(n => !nodes.Any(o => o.Inputs.Contains(n))).ToArray())
            {
                Prepare(root, 1f, deltaTime, order);
            }
            for (int i = order.Count - 1; i >= 0; i--)
            {
                order[i].Node.Behaviour?.ProcessFrame(new Playable(order[i].Node), order[i].Info, null);
            }
        }

        private static void Prepare(PlayableNode node, float weight, float deltaTime, List<(PlayableNode, FrameData)> order)
        {
            if (node == null) return;
            node.Time += deltaTime;
            FrameData info = new FrameData { m_EffectiveWeight = weight };
            if (node.Behaviour != null)
            {
                if (!node.Playing)
                {
                    node.Playing = true;
                    node.Behaviour.OnBehaviourPlay(new Playable(node), info);
                }
                node.Behaviour.PrepareFrame(new Playable(node), info);
            }
            order.Add((node, info));
            for (int i = 0; i < node.Inputs.Count; i++)
            {
                Prepare(node.Inputs[i], weight * node.Weights[i], deltaTime, order);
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
    }
}
