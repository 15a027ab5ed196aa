// Stand-in for UnityEngine's AnimationClip: a name, a length and a wrap mode (no curves, no events).
using System;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        [SerializeField] private float m_Length;
        [SerializeField] private WrapMode m_WrapMode = WrapMode.Default;
        [SerializeField] private bool m_Loop;

        public AnimationClip()
        {
            EngineLoop.RegisterAsset(this);
        }

        public float length { get { return m_Length; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public bool isLooping { get { return m_Loop || m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong; } }
    }
}
