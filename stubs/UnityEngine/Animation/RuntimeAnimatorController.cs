// Stand-in for UnityEngine.RuntimeAnimatorController: the controller asset an Animator plays, reduced to one layer of named states (each with a clip), the declared parameters and simple transitions (on a trigger or bool, or at the end of a state). The host builds it in code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        internal sealed class State
        {
            public string name;
            public AnimationClip clip;
            public float speed = 1f;
            public string tag = "";
        }

        [Serializable]
        internal sealed class Transition
        {
            public string from;
            public string to;
            public string condition;
        }

        [SerializeField] private List<State> m_States = new List<State>();
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private List<AnimatorControllerParameter> m_Parameters = new List<AnimatorControllerParameter>();
        [SerializeField] private List<Transition> m_Transitions = new List<Transition>();
        [SerializeField] private string m_DefaultState;

        public RuntimeAnimatorController()
        {
            EngineLoop.RegisterAsset(this);
        }

        /// <summary>Every clip the controller uses.</summary>
        public AnimationClip[] animationClips
        {
            get { return m_Clips.Concat(m_States.Select(s => s.clip)).Where(c => c != null).Distinct().ToArray(); }
        }

        /// <summary>The state an Animator enters when it starts (unless set, the first state, or the first clip).</summary>
        public string defaultState
        {
            get { return m_DefaultState ?? (m_States.Count > 0 ? m_States[0].name : m_Clips.Count > 0 && m_Clips[0] != null ? m_Clips[0].name : null); }
            set { m_DefaultState = value; }
        }

        /// <summary>Adds a state that plays the clip (its length and events), at the given speed.</summary>
        public void AddState(string name, AnimationClip clip = null, float speed = 1f, string tag = "")
        {
            m_States.RemoveAll(s => s.name == name);
            m_States.Add(new State { name = name, clip = clip, speed = speed, tag = tag ?? "" });
            Animator.StringToHash(name);
        }

        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            AddParameter(new AnimatorControllerParameter { name = name, type = type });
        }

        public void AddParameter(AnimatorControllerParameter parameter)
        {
            m_Parameters.RemoveAll(p => p.name == parameter.name);
            m_Parameters.Add(parameter);
        }

        /// <summary>A transition from a state (null: from any state) to another; condition names a trigger or bool parameter that must be set, or is null to leave at the end of the state.</summary>
        public void AddTransition(string from, string to, string condition = null)
        {
            m_Transitions.Add(new Transition { from = from, to = to, condition = condition });
        }

        internal bool HasStates
        {
            get { return m_States.Count > 0 || m_Clips.Count > 0; }
        }

        internal AnimatorControllerParameter[] Parameters
        {
            get { return m_Parameters.ToArray(); }
        }

        internal IEnumerable<Transition> Transitions
        {
            get { return m_Transitions; }
        }

        internal State FindState(int hash)
        {
            foreach (State s in m_States)
            {
                if (Animator.StringToHash(s.name) == hash || Animator.StringToHash(Animator.BaseLayerPath + s.name) == hash) return s;
            }
            // Without explicit states each clip is a state of its own name.
            foreach (AnimationClip c in m_Clips)
            {
                if (c != null && (Animator.StringToHash(c.name) == hash || Animator.StringToHash(Animator.BaseLayerPath + c.name) == hash))
                {
                    return new State { name = c.name, clip = c };
                }
            }
            return null;
        }

        internal State FindState(string name)
        {
            return name == null ? null : FindState(Animator.StringToHash(name));
        }

        /// <summary>Adds a clip without a state of its own: it is found by its name.</summary>
        public void AddClip(AnimationClip clip)
        {
            if (clip != null && !m_Clips.Contains(clip)) m_Clips.Add(clip);
        }
    }
}
