// Stand-in for UnityEngine's AnimationClip and AnimationEvent: a clip is a name, a length and a wrap mode (no curves, no events).
using System;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;

        public AnimationEvent()
        {
        }
    }

    public sealed class AnimationClip : Object
    {
        [SerializeField] private float m_Length;
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        [SerializeField] private bool m_Loop;

        public AnimationClip()
        {
            EngineLoop.RegisterAsset(this);
        }

        /// <summary>The stand-in's way to make a clip: its name, length in seconds and whether it loops.</summary>
        public AnimationClip(string name, float length, bool loop = false) : this()
        {
            this.name = name;
            m_Length = Mathf.Max(0f, length);
            m_Loop = loop;
        }

        public float length { get { return m_Length; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public bool isLooping { get { return m_Loop || m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong; } }
    }
}
