// Stand-in for UnityEngine.RuntimeAnimatorController: one layer whose states are its clips, and a default state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private string m_DefaultState;

        public RuntimeAnimatorController()
        {
            EngineLoop.RegisterAsset(this);
        }

        // Unless set, the first clip's.
        public string defaultState
        {
            get { return m_DefaultState ?? (m_Clips.Count > 0 && m_Clips[0] != null ? m_Clips[0].name : null); }
            set { m_DefaultState = value; }
        }

        internal AnimationClip Find(string state)
        {
            return m_Clips.Find(c => c != null && c.name == state);
        }
    }
}
