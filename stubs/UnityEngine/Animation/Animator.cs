// Stand-in for UnityEngine.Animator: keeps its parameters (by name or hash) and one layer's current state, whose normalized time advances each frame by the state's clip length; Play/CrossFade switch state at the next update, the controller's transitions and clip events run. Nothing is animated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    [Serializable]
    public class AnimatorControllerParameter
    {
        public string m_Name = "";
        public AnimatorControllerParameterType m_Type = AnimatorControllerParameterType.Float;
        public float m_DefaultFloat;
        public int m_DefaultInt;
        public bool m_DefaultBool;

        public string name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        public int nameHash
        {
            get { return Animator.StringToHash(m_Name); }
        }

        public AnimatorControllerParameterType type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public float defaultFloat
        {
            get { return m_DefaultFloat; }
            set { m_DefaultFloat = value; }
        }

        public int defaultInt
        {
            get { return m_DefaultInt; }
            set { m_DefaultInt = value; }
        }

        public bool defaultBool
        {
            get { return m_DefaultBool; }
            set { m_DefaultBool = value; }
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_ShortName;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;
        internal float m_SpeedMultiplier;
        internal int m_Tag;
        internal bool m_Loop;

        /// <summary>True for the state's short name or its full path ("Base Layer.Name").</summary>
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_ShortName;
        }

        public bool IsTag(string tag)
        {
            return Animator.StringToHash(tag) == m_Tag;
        }

        public int fullPathHash
        {
            get { return m_FullPath; }
        }

        public int shortNameHash
        {
            get { return m_ShortName; }
        }

        [Obsolete("Use AnimatorStateInfo.fullPathHash instead.")]
        public int nameHash
        {
            get { return m_FullPath; }
        }

        /// <summary>Whole part: loops done; fraction: progress in the current loop.</summary>
        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        /// <summary>Seconds one loop of the state takes (its clip's length over the state's speed).</summary>
        public float length
        {
            get { return m_Length; }
        }

        public float speed
        {
            get { return m_Speed; }
        }

        public float speedMultiplier
        {
            get { return m_SpeedMultiplier; }
        }

        public int tagHash
        {
            get { return m_Tag; }
        }

        public bool loop
        {
            get { return m_Loop; }
        }
    }

    public class Animator : Behaviour
    {
        internal const string BaseLayerPath = "Base Layer.";

        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        private static readonly uint[] s_Crc = MakeCrcTable();

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;
        [SerializeField] private bool m_KeepStateOnDisable;
        [SerializeField] private bool m_ApplyRootMotion;
        [SerializeField] private AnimatorCullingMode m_CullingMode = AnimatorCullingMode.AlwaysAnimate;
        [SerializeField] private AnimatorUpdateMode m_UpdateMode = AnimatorUpdateMode.Normal;

        // Parameter values by hash; triggers are bools that a transition consumes.
        [NonSerialized] private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        [NonSerialized] private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        [NonSerialized] private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        // Types of parameters set without being declared by the controller.
        [NonSerialized] private readonly Dictionary<int, AnimatorControllerParameterType> m_Undeclared = new Dictionary<int, AnimatorControllerParameterType>();

        [NonSerialized] private bool m_Bound;
        [NonSerialized] private bool m_HasState;
        [NonSerialized] private string m_StateName;
        [NonSerialized] private int m_StateHash;
        [NonSerialized] private int m_StateFullHash;
        [NonSerialized] private RuntimeAnimatorController.State m_StateDef;
        [NonSerialized] private float m_StateTime;
        [NonSerialized] private bool m_StateStarted;

        [NonSerialized] private bool m_HasPending;
        [NonSerialized] private int m_PendingHash;
        [NonSerialized] private float m_PendingTime;
        [NonSerialized] private bool m_PendingFixed;

        // Hashes
        /// <summary>The CRC-32 of the name, as Unity's; the name is remembered so that a hash can be turned back into a state name.</summary>
        public static int StringToHash(string name)
        {
            if (name == null) name = "";
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            int hash = (int)(crc ^ 0xFFFFFFFFu);
            lock (s_Names)
            {
                s_Names[hash] = name;
            }
            return hash;
        }

        private static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        private static string NameOf(int hash)
        {
            string name;
            lock (s_Names)
            {
                return s_Names.TryGetValue(hash, out name) ? name : null;
            }
        }

        // Settings
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                if (ReferenceEquals(m_Controller, value)) return;
                m_Controller = value;
                // A new controller starts over from its own default state and parameters.
                ResetState();
                if (isActiveAndEnabled) Bind();
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public bool keepAnimatorControllerStateOnDisable
        {
            get { return m_KeepStateOnDisable; }
            set { m_KeepStateOnDisable = value; }
        }

        public bool applyRootMotion
        {
            get { return m_ApplyRootMotion; }
            set { m_ApplyRootMotion = value; }
        }

        public AnimatorCullingMode cullingMode
        {
            get { return m_CullingMode; }
            set { m_CullingMode = value; }
        }

        public AnimatorUpdateMode updateMode
        {
            get { return m_UpdateMode; }
            set { m_UpdateMode = value; }
        }

        /// <summary>True once the animator has a controller and has been bound to it (enabled on an active object, Rebind or Update).</summary>
        public bool isInitialized
        {
            get { return m_Controller != null && m_Bound; }
        }

        public int layerCount
        {
            get { return m_Controller != null ? 1 : 0; }
        }

        public string GetLayerName(int layerIndex)
        {
            return layerIndex == 0 && m_Controller != null ? "Base Layer" : null;
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        // Parameters
        private bool EnforcesParameters
        {
            get { return m_Controller != null && m_Controller.Parameters.Length > 0; }
        }

        private AnimatorControllerParameter Declared(int hash)
        {
            return m_Controller == null ? null : m_Controller.Parameters.FirstOrDefault(p => p.nameHash == hash);
        }

        private AnimatorControllerParameterType? TypeOf(int hash)
        {
            AnimatorControllerParameter p = Declared(hash);
            if (p != null) return p.type;
            AnimatorControllerParameterType t;
            return m_Undeclared.TryGetValue(hash, out t) ? t : (AnimatorControllerParameterType?)null;
        }

        /// <summary>
        /// A controller that declares parameters accepts only those (Unity warns and ignores the rest);
        /// without declared parameters every name is kept, with the type of its first setter.
        /// </summary>
        private bool CanSet(int hash, AnimatorControllerParameterType type)
        {
            AnimatorControllerParameterType? known = TypeOf(hash);
            if (known == null)
            {
                if (EnforcesParameters)
                {
                    Debug.LogWarning("Parameter '" + (NameOf(hash) ?? "Hash " + hash) + "' does not exist.", this);
                    return false;
                }
                m_Undeclared[hash] = type;
                return true;
            }
            bool boolish = type == AnimatorControllerParameterType.Bool || type == AnimatorControllerParameterType.Trigger;
            bool knownBoolish = known == AnimatorControllerParameterType.Bool || known == AnimatorControllerParameterType.Trigger;
            if (known != type && !(boolish && knownBoolish))
            {
                Debug.LogWarning("Parameter type '" + type + "' does not match the type '" + known + "' of '" + (NameOf(hash) ?? "Hash " + hash) + "'.", this);
                return false;
            }
            return true;
        }

        /// <summary>The controller's parameters, then those set without being declared.</summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> list = m_Controller != null ? m_Controller.Parameters.ToList() : new List<AnimatorControllerParameter>();
                foreach (KeyValuePair<int, AnimatorControllerParameterType> p in m_Undeclared)
                {
                    if (list.Any(d => d.nameHash == p.Key)) continue;
                    list.Add(new AnimatorControllerParameter { name = NameOf(p.Key) ?? "", type = p.Value });
                }
                return list.ToArray();
            }
        }

        public int parameterCount
        {
            get { return parameters.Length; }
        }

        public AnimatorControllerParameter GetParameter(int index)
        {
            return parameters[index];
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            if (CanSet(id, AnimatorControllerParameterType.Float)) m_Floats[id] = value;
        }

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            SetFloat(StringToHash(name), value, dampTime, deltaTime);
        }

        /// <summary>Moves the value toward the target as a critically damped spring over dampTime.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            if (dampTime <= 0f || deltaTime <= 0f)
            {
                SetFloat(id, value);
                return;
            }
            float k = 1f - Mathf.Exp(-deltaTime / dampTime);
            SetFloat(id, current + (value - current) * k);
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            float v;
            if (m_Floats.TryGetValue(id, out v)) return v;
            AnimatorControllerParameter p = Declared(id);
            return p != null ? p.defaultFloat : 0f;
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            if (CanSet(id, AnimatorControllerParameterType.Int)) m_Ints[id] = value;
        }

        public int GetInteger(string name)
        {
            return GetInteger(StringToHash(name));
        }

        public int GetInteger(int id)
        {
            int v;
            if (m_Ints.TryGetValue(id, out v)) return v;
            AnimatorControllerParameter p = Declared(id);
            return p != null ? p.defaultInt : 0;
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            if (CanSet(id, AnimatorControllerParameterType.Bool)) m_Bools[id] = value;
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            bool v;
            if (m_Bools.TryGetValue(id, out v)) return v;
            AnimatorControllerParameter p = Declared(id);
            return p != null && p.type == AnimatorControllerParameterType.Bool && p.defaultBool;
        }

        /// <summary>Sets the trigger; it stays set until a transition uses it or ResetTrigger.</summary>
        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            if (CanSet(id, AnimatorControllerParameterType.Trigger)) m_Bools[id] = true;
        }

        public void ResetTrigger(string name)
        {
            ResetTrigger(StringToHash(name));
        }

        public void ResetTrigger(int id)
        {
            if (CanSet(id, AnimatorControllerParameterType.Trigger)) m_Bools[id] = false;
        }

        // States
        public void Play(string stateName)
        {
            Play(StringToHash(stateName), -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(StringToHash(stateName), layer, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash)
        {
            Play(stateNameHash, -1, float.NegativeInfinity);
        }

        public void Play(int stateNameHash, int layer)
        {
            Play(stateNameHash, layer, float.NegativeInfinity);
        }

        /// <summary>
        /// Goes to the state at the next update, at normalizedTime; without a time, a new state starts
        /// from its beginning and the current one goes on where it is.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (layer > 0) return;
            m_HasPending = true;
            m_PendingHash = stateNameHash;
            m_PendingTime = normalizedTime;
            m_PendingFixed = false;
        }

        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            PlayInFixedTime(StringToHash(stateName), layer, fixedTime);
        }

        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            Play(stateNameHash, layer, fixedTime);
            m_PendingFixed = !float.IsNegativeInfinity(fixedTime);
        }

        /// <summary>Blending is not modelled: the state is entered as with Play.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
        {
            Play(StringToHash(stateName), layer, normalizedTimeOffset);
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f)
        {
            Play(stateHashName, layer, normalizedTimeOffset);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f, float normalizedTransitionTime = 0f)
        {
            PlayInFixedTime(StringToHash(stateName), layer, fixedTimeOffset);
        }

        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f, float normalizedTransitionTime = 0f)
        {
            PlayInFixedTime(stateHashName, layer, fixedTimeOffset);
        }

        public bool HasState(int layerIndex, int stateID)
        {
            return layerIndex == 0 && m_Controller != null && m_Controller.FindState(stateID) != null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex != 0 || !m_HasState) return new AnimatorStateInfo();
            float speed = m_StateDef != null ? m_StateDef.speed : 1f;
            return new AnimatorStateInfo
            {
                m_FullPath = m_StateFullHash,
                m_ShortName = m_StateHash,
                m_NormalizedTime = m_StateTime,
                m_Length = speed == 0f ? float.PositiveInfinity : ClipLength / Mathf.Abs(speed),
                m_Speed = speed,
                m_SpeedMultiplier = 1f,
                m_Tag = StringToHash(m_StateDef != null ? m_StateDef.tag : ""),
                m_Loop = m_StateDef != null && m_StateDef.clip != null && m_StateDef.clip.isLooping
            };
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        /// <summary>The state's clip length; a state without a clip lasts one second, as in Unity.</summary>
        private float ClipLength
        {
            get { return m_StateDef != null && m_StateDef.clip != null ? m_StateDef.clip.length : 1f; }
        }

        // Update
        /// <summary>Evaluates the animator now for deltaTime seconds: a pending Play, the time, clip events, transitions.</summary>
        public void Update(float deltaTime)
        {
            if (!m_Bound) Bind();
            Advance(deltaTime);
        }

        /// <summary>Goes back to the controller's default state and the parameters' defaults.</summary>
        public void Rebind()
        {
            ResetState();
            Bind();
        }

        private void OnEnable()
        {
            Bind();
        }

        private void OnDisable()
        {
            if (!m_KeepStateOnDisable) ResetState();
        }

        // Unity evaluates animators after the scripts' Update and before their LateUpdate.
        private void LateUpdate()
        {
            Advance(m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        private void Bind()
        {
            m_Bound = true;
            if (!m_HasState && !m_HasPending && m_Controller != null && m_Controller.defaultState != null)
            {
                Enter(StringToHash(m_Controller.defaultState), 0f, false);
            }
        }

        private void ResetState()
        {
            m_Floats.Clear();
            m_Ints.Clear();
            m_Bools.Clear();
            m_HasState = false;
            m_StateName = null;
            m_StateHash = 0;
            m_StateFullHash = 0;
            m_StateDef = null;
            m_StateTime = 0f;
            m_StateStarted = false;
            m_HasPending = false;
        }

        private bool Enter(int hash, float time, bool fixedTime)
        {
            RuntimeAnimatorController.State def = m_Controller != null ? m_Controller.FindState(hash) : null;
            if (def == null && m_Controller != null && m_Controller.HasStates)
            {
                // A controller that has states only plays those, as Unity's.
                Debug.LogWarning("Animator.GotoState: State could not be found (" + (NameOf(hash) ?? "Hash " + hash) + ")", this);
                return false;
            }
            string name = def != null ? def.name : NameOf(hash);
            if (name != null && name.StartsWith(BaseLayerPath)) name = name.Substring(BaseLayerPath.Length);
            m_HasState = true;
            m_StateDef = def;
            m_StateName = name;
            m_StateHash = name != null ? StringToHash(name) : hash;
            m_StateFullHash = name != null ? StringToHash(BaseLayerPath + name) : hash;
            m_StateTime = fixedTime ? time / Mathf.Max(ClipLength, 0.0001f) : time;
            m_StateStarted = false;
            return true;
        }

        private void ApplyPending()
        {
            if (!m_HasPending) return;
            m_HasPending = false;
            float time = m_PendingTime;
            bool same = m_HasState && (m_PendingHash == m_StateHash || m_PendingHash == m_StateFullHash);
            if (float.IsNegativeInfinity(time))
            {
                if (same) return;
                time = 0f;
            }
            Enter(m_PendingHash, time, m_PendingFixed);
        }

        private void Advance(float deltaTime)
        {
            ApplyPending();
            if (!m_HasState) return;
            float length = ClipLength;
            float speed = m_Speed * (m_StateDef != null ? m_StateDef.speed : 1f);
            float from = m_StateTime;
            float to = from + (length > 0f ? deltaTime * speed / length : (deltaTime > 0f ? 1f : 0f));
            m_StateTime = to;
            bool first = !m_StateStarted;
            m_StateStarted = true;
            if (m_StateDef != null && m_StateDef.clip != null && to >= from && gameObject != null)
            {
                m_StateDef.clip.FireEvents(gameObject, from * length, to * length, first, null, GetCurrentAnimatorStateInfo(0));
            }
            Transit();
        }

        private void Transit()
        {
            if (m_Controller == null || !m_HasState) return;
            foreach (RuntimeAnimatorController.Transition tr in m_Controller.Transitions.ToArray())
            {
                if (tr.from != null)
                {
                    int fromHash = StringToHash(tr.from);
                    if (fromHash != m_StateHash && fromHash != m_StateFullHash) continue;
                }
                if (tr.condition == null)
                {
                    // Any-state transitions need a condition; the others leave when the state ends.
                    if (tr.from == null || m_StateTime < 1f) continue;
                }
                else if (!Consume(StringToHash(tr.condition)))
                {
                    continue;
                }
                Enter(StringToHash(tr.to), 0f, false);
                return;
            }
        }

        private bool Consume(int hash)
        {
            AnimatorControllerParameterType? type = TypeOf(hash);
            switch (type)
            {
                case AnimatorControllerParameterType.Trigger:
                    if (!GetBool(hash)) return false;
                    m_Bools[hash] = false;
                    return true;
                case AnimatorControllerParameterType.Bool:
                    return GetBool(hash);
                case AnimatorControllerParameterType.Int:
                    return GetInteger(hash) != 0;
                case AnimatorControllerParameterType.Float:
                    return GetFloat(hash) > 0f;
                default:
                    return false;
            }
        }
    }
}
