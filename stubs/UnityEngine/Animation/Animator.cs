// Stand-in for UnityEngine.Animator: its parameters and one layer's state, whose normalized time reaches 1 after the clip's length (1 s without a clip). Nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    [Serializable]
    public class AnimatorControllerParameter
    {
        public string m_Name = "";
        public AnimatorControllerParameterType m_Type = AnimatorControllerParameterType.Float;

        public string name { get { return m_Name; } set { m_Name = value ?? ""; } }
        public int nameHash { get { return Animator.StringToHash(m_Name); } }
        public AnimatorControllerParameterType type { get { return m_Type; } set { m_Type = value; } }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;

        public bool IsName(string name)
        {
            return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
        }

        public int fullPathHash { get { return m_Name == null ? 0 : Animator.StringToHash("Base Layer." + m_Name); } }
        public int shortNameHash { get { return Animator.StringToHash(m_Name); } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
    }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;

        // Parameters by hash (bools and triggers as 0 or 1).
        [NonSerialized] private readonly Dictionary<int, float> m_Values = new Dictionary<int, float>();
        [NonSerialized] private readonly Dictionary<int, AnimatorControllerParameterType> m_Types = new Dictionary<int, AnimatorControllerParameterType>();
        [NonSerialized] private bool m_Bound;
        [NonSerialized] private string m_State;
        [NonSerialized] private float m_Time;
        // The state a Play asked for (0: none), entered at the next update.
        [NonSerialized] private int m_Pending;
        [NonSerialized] private float m_PendingTime;

        // The CRC-32 of the name, as Unity's; the name is kept for NameOf.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            s_Names[(int)~crc] = name ?? "";
            return (int)~crc;
        }

        private static string NameOf(int hash)
        {
            string name;
            return !s_Names.TryGetValue(hash, out name) ? null : name.StartsWith("Base Layer.") ? name.Substring(11) : name;
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                if (ReferenceEquals(m_Controller, value)) return;
                m_Controller = value;
                Rebind();
            }
        }

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public bool isInitialized { get { return m_Controller != null && m_Bound; } }
        public int layerCount { get { return m_Controller != null ? 1 : 0; } }

        // The parameters set so far (the controller declares none).
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
                foreach (KeyValuePair<int, AnimatorControllerParameterType> p in m_Types)
                {
                    list.Add(new AnimatorControllerParameter { name = NameOf(p.Key), type = p.Value });
                }
                return list.ToArray();
            }
        }

        private void Set(int id, float value, AnimatorControllerParameterType type)
        {
            m_Values[id] = value;
            m_Types[id] = type;
        }

        private float Get(int id)
        {
            float v;
            // A parameter never set reads as 0 with no warning, while Unity warns that the
            // parameter does not exist.
            return m_Values.TryGetValue(id, out v) ? v : 0f;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            Set(id, value, AnimatorControllerParameterType.Float);
        }

        public float GetFloat(int id)
        {
            return Get(id);
        }

        public void SetInteger(int id, int value)
        {
            Set(id, value, AnimatorControllerParameterType.Int);
        }

        public int GetInteger(int id)
        {
            return (int)Get(id);
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            Set(id, value ? 1f : 0f, AnimatorControllerParameterType.Bool);
        }

        public bool GetBool(int id)
        {
            return Get(id) != 0f;
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            // Nothing consumes the trigger here: it stays set until ResetTrigger or Rebind, while
            // Unity clears it when a transition uses it.
            Set(id, 1f, AnimatorControllerParameterType.Trigger);
        }

        public void ResetTrigger(int id)
        {
            Set(id, 0f, AnimatorControllerParameterType.Trigger);
        }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName), -1, float.NegativeInfinity);
        }

        public void Play(int stateNameHash)
        {
            Play(stateNameHash, -1, float.NegativeInfinity);
        }

        // Without a time, a new state starts at 0 and the current one goes on.
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (layer > 0) return;
            m_Pending = stateNameHash;
            m_PendingTime = normalizedTime;
        }

        /// <summary>
        /// The transition duration and transition time are ignored: the state switches at the next
        /// update with no blend, where Unity blends the two states over that duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
        {
            Play(StringToHash(stateName), layer, normalizedTimeOffset);
        }

        /// <summary>
        /// Also no blend; the offset in seconds becomes normalized time by the clip's length, so
        /// 0.5 s into a 2 s clip starts at 0.25.
        /// </summary>
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f, float normalizedTransitionTime = 0f)
        {
            Play(StringToHash(stateName), layer, fixedTimeOffset / Mathf.Max(Length(stateName), 0.0001f));
        }

        public bool HasState(int layerIndex, int stateID)
        {
            return layerIndex == 0 && m_Controller != null && m_Controller.Find(NameOf(stateID)) != null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex != 0 || m_State == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo { m_Name = m_State, m_NormalizedTime = m_Time, m_Length = Length(m_State) };
        }

        // A state without a clip lasts one second, as in Unity.
        private float Length(string state)
        {
            AnimationClip clip = m_Controller != null ? m_Controller.Find(state) : null;
            return clip != null ? clip.length : 1f;
        }

        public void Update(float deltaTime)
        {
            if (!m_Bound) Bind();
            Advance(deltaTime);
        }

        public void Rebind()
        {
            m_Values.Clear();
            m_Types.Clear();
            m_State = null;
            m_Pending = 0;
            if (isActiveAndEnabled) Bind();
        }

        private void OnEnable()
        {
            Bind();
        }

        private void OnDisable()
        {
            Rebind();
        }

        // After the scripts' Update, as Unity's.
        private void LateUpdate()
        {
            Advance(Time.deltaTime);
        }

        private void Bind()
        {
            m_Bound = true;
            if (m_State == null && m_Pending == 0 && m_Controller != null)
            {
                m_State = m_Controller.defaultState;
                m_Time = 0f;
            }
        }

        private void Advance(float deltaTime)
        {
            string name = NameOf(m_Pending);
            // A hashed name the controller lacks still becomes the state, lasting 1 s; Unity warns
            // that the state could not be found and keeps the current one.
            if (m_Pending != 0 && name != null && (name != m_State || !float.IsNegativeInfinity(m_PendingTime)))
            {
                m_State = name;
                m_Time = Mathf.Max(0f, m_PendingTime);
            }
            m_Pending = 0;
            if (m_State != null) m_Time += deltaTime * m_Speed / Mathf.Max(Length(m_State), 0.0001f);
        }
    }
}
