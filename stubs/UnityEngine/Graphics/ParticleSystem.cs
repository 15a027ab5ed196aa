// Stand-in for UnityEngine.ParticleSystem: holds its settings and plays until stopped or, unless it loops, for its duration plus lifetime. Nothing is drawn.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public sealed class ParticleSystem : Behaviour
    {
        /// <summary>
        /// Holds only a constant; Unity's MinMaxCurve also has curve, two-curve and
        /// random-between-constants modes, which this stub lacks, so a non-looping system's run
        /// time in Update always uses this one constant.
        /// </summary>
        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] private float m_ConstantMax;

            public MinMaxCurve(float constant)
            {
                m_ConstantMax = constant;
            }

            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_Owner;

            internal MainModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public float duration { get { return m_Owner.m_Duration; } set { m_Owner.m_Duration = Mathf.Max(0.05f, value); } }
            public MinMaxCurve startLifetime { get { return m_Owner.m_StartLifetime; } set { m_Owner.m_StartLifetime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_Owner;

            internal ShapeModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public Vector3 scale { get { return m_Owner.m_ShapeScale; } set { m_Owner.m_ShapeScale = value; } }
        }

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private int m_MaxParticles = 1000;
        [SerializeField] private Vector3 m_ShapeScale = Vector3.one;

        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_Time;
        [NonSerialized] private int m_ParticleCount;

        public MainModule main { get { return new MainModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                if (!ps.m_Playing) ps.m_Time = 0f;
                ps.m_Playing = true;
            }
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                ps.m_Playing = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.m_ParticleCount = 0;
            }
        }

        /// <summary>
        /// Only a count is kept, capped at the max particles; no particle with a position or
        /// lifetime is made, so the count does not fall as time passes, unlike Unity, where each
        /// emitted particle dies after its lifetime.
        /// </summary>
        public void Emit(int count)
        {
            m_ParticleCount = Mathf.Min(m_MaxParticles, m_ParticleCount + Mathf.Max(0, count));
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake) Play(false);
        }

        private void OnDisable()
        {
            m_Playing = false;
            m_ParticleCount = 0;
        }

        private void Update()
        {
            if (!m_Playing) return;
            m_Time += Time.deltaTime;
            if (!m_Loop && m_Time >= m_Duration + m_StartLifetime.constantMax)
            {
                m_Playing = false;
                m_ParticleCount = 0;
            }
        }
    }
}
