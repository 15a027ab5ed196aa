// Stand-in for UnityEngine.ParticleSystem: a timed emitter that counts its particles (each with an age and a lifetime), plays, pauses, stops, loops over its duration, emits at its rate and on Emit; the modules are views on settings kept in the system. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }

    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }

    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, Edge = 12, Rectangle = 18 }

    public sealed class ParticleSystem : Behaviour
    {
        [Serializable]
        public struct MinMaxCurve
        {
            [SerializeField] private ParticleSystemCurveMode m_Mode;
            [SerializeField] private float m_ConstantMin;
            [SerializeField] private float m_ConstantMax;
            [SerializeField] private float m_CurveMultiplier;
            [SerializeField] private AnimationCurve m_CurveMin;
            [SerializeField] private AnimationCurve m_CurveMax;

            public MinMaxCurve(float constant)
            {
                m_Mode = ParticleSystemCurveMode.Constant;
                m_ConstantMin = 0f;
                m_ConstantMax = constant;
                m_CurveMultiplier = 1f;
                m_CurveMin = null;
                m_CurveMax = null;
            }

            public MinMaxCurve(float min, float max)
            {
                m_Mode = ParticleSystemCurveMode.TwoConstants;
                m_ConstantMin = min;
                m_ConstantMax = max;
                m_CurveMultiplier = 1f;
                m_CurveMin = null;
                m_CurveMax = null;
            }

            public MinMaxCurve(float multiplier, AnimationCurve curve)
            {
                m_Mode = ParticleSystemCurveMode.Curve;
                m_ConstantMin = 0f;
                m_ConstantMax = 0f;
                m_CurveMultiplier = multiplier;
                m_CurveMin = null;
                m_CurveMax = curve;
            }

            public ParticleSystemCurveMode mode
            {
                get { return m_Mode; }
                set { m_Mode = value; }
            }

            public float constant
            {
                get { return m_ConstantMax; }
                set { m_ConstantMax = value; }
            }

            public float constantMin
            {
                get { return m_ConstantMin; }
                set { m_ConstantMin = value; }
            }

            public float constantMax
            {
                get { return m_ConstantMax; }
                set { m_ConstantMax = value; }
            }

            public float curveMultiplier
            {
                get { return m_CurveMultiplier; }
                set { m_CurveMultiplier = value; }
            }

            public AnimationCurve curve
            {
                get { return m_CurveMax; }
                set { m_CurveMax = value; }
            }

            /// <summary>The value at a point of the system's duration (0..1), between the two bounds by lerpFactor.</summary>
            public float Evaluate(float time, float lerpFactor = 1f)
            {
                switch (m_Mode)
                {
                    case ParticleSystemCurveMode.TwoConstants:
                        return Mathf.Lerp(m_ConstantMin, m_ConstantMax, lerpFactor);
                    case ParticleSystemCurveMode.Curve:
                        return m_CurveMax != null ? m_CurveMax.Evaluate(time) * m_CurveMultiplier : 0f;
                    case ParticleSystemCurveMode.TwoCurves:
                        float a = m_CurveMin != null ? m_CurveMin.Evaluate(time) : 0f;
                        float b = m_CurveMax != null ? m_CurveMax.Evaluate(time) : 0f;
                        return Mathf.Lerp(a, b, lerpFactor) * m_CurveMultiplier;
                    default:
                        return m_ConstantMax;
                }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            [SerializeField] private ParticleSystemGradientMode m_Mode;
            [SerializeField] private Color m_ColorMin;
            [SerializeField] private Color m_ColorMax;

            public MinMaxGradient(Color color)
            {
                m_Mode = ParticleSystemGradientMode.Color;
                m_ColorMin = color;
                m_ColorMax = color;
            }

            public MinMaxGradient(Color min, Color max)
            {
                m_Mode = ParticleSystemGradientMode.TwoColors;
                m_ColorMin = min;
                m_ColorMax = max;
            }

            public ParticleSystemGradientMode mode
            {
                get { return m_Mode; }
                set { m_Mode = value; }
            }

            public Color color
            {
                get { return m_ColorMax; }
                set { m_ColorMax = value; }
            }

            public Color colorMin
            {
                get { return m_ColorMin; }
                set { m_ColorMin = value; }
            }

            public Color colorMax
            {
                get { return m_ColorMax; }
                set { m_ColorMax = value; }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        /// <summary>A view on the system's main settings; setting a property sets it on the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_Owner;

            internal MainModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public float duration
            {
                get { return m_Owner.m_Duration; }
                set
                {
                    if (m_Owner.isPlaying) Debug.LogError("Setting the duration while system is still playing is not supported. Please wait until the system has stopped and all particles have expired or call Stop with ParticleSystemStopBehavior.StopEmittingAndClear to stop the system and clear all particles.");
                    else m_Owner.m_Duration = Mathf.Max(0.05f, value);
                }
            }

            public bool loop
            {
                get { return m_Owner.m_Loop; }
                set { m_Owner.m_Loop = value; }
            }

            public bool playOnAwake
            {
                get { return m_Owner.m_PlayOnAwake; }
                set { m_Owner.m_PlayOnAwake = value; }
            }

            public MinMaxCurve startDelay
            {
                get { return m_Owner.m_StartDelay; }
                set { m_Owner.m_StartDelay = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return m_Owner.m_StartLifetime; }
                set { m_Owner.m_StartLifetime = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return m_Owner.m_StartSpeed; }
                set { m_Owner.m_StartSpeed = value; }
            }

            public MinMaxCurve startSize
            {
                get { return m_Owner.m_StartSize; }
                set { m_Owner.m_StartSize = value; }
            }

            public MinMaxCurve startRotation
            {
                get { return m_Owner.m_StartRotation; }
                set { m_Owner.m_StartRotation = value; }
            }

            public MinMaxGradient startColor
            {
                get { return m_Owner.m_StartColor; }
                set { m_Owner.m_StartColor = value; }
            }

            public MinMaxCurve gravityModifier
            {
                get { return m_Owner.m_GravityModifier; }
                set { m_Owner.m_GravityModifier = value; }
            }

            public float simulationSpeed
            {
                get { return m_Owner.m_SimulationSpeed; }
                set { m_Owner.m_SimulationSpeed = value; }
            }

            public ParticleSystemSimulationSpace simulationSpace
            {
                get { return m_Owner.m_SimulationSpace; }
                set { m_Owner.m_SimulationSpace = value; }
            }

            public ParticleSystemScalingMode scalingMode
            {
                get { return m_Owner.m_ScalingMode; }
                set { m_Owner.m_ScalingMode = value; }
            }

            public int maxParticles
            {
                get { return m_Owner.m_MaxParticles; }
                set { m_Owner.m_MaxParticles = Math.Max(0, value); }
            }

            public bool useUnscaledTime
            {
                get { return m_Owner.m_UseUnscaledTime; }
                set { m_Owner.m_UseUnscaledTime = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_Owner;

            internal EmissionModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public bool enabled
            {
                get { return m_Owner.m_EmissionEnabled; }
                set { m_Owner.m_EmissionEnabled = value; }
            }

            /// <summary>Particles per second while the system plays.</summary>
            public MinMaxCurve rateOverTime
            {
                get { return m_Owner.m_RateOverTime; }
                set { m_Owner.m_RateOverTime = value; }
            }

            public float rateOverTimeMultiplier
            {
                get { return m_Owner.m_RateOverTime.constantMax; }
                set
                {
                    MinMaxCurve c = m_Owner.m_RateOverTime;
                    c.constantMax = value;
                    m_Owner.m_RateOverTime = c;
                }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_Owner;

            internal ShapeModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public bool enabled
            {
                get { return m_Owner.m_ShapeEnabled; }
                set { m_Owner.m_ShapeEnabled = value; }
            }

            public ParticleSystemShapeType shapeType
            {
                get { return m_Owner.m_ShapeType; }
                set { m_Owner.m_ShapeType = value; }
            }

            public float radius
            {
                get { return m_Owner.m_ShapeRadius; }
                set { m_Owner.m_ShapeRadius = value; }
            }

            public Vector3 position
            {
                get { return m_Owner.m_ShapePosition; }
                set { m_Owner.m_ShapePosition = value; }
            }

            public Vector3 rotation
            {
                get { return m_Owner.m_ShapeRotation; }
                set { m_Owner.m_ShapeRotation = value; }
            }

            public Vector3 scale
            {
                get { return m_Owner.m_ShapeScale; }
                set { m_Owner.m_ShapeScale = value; }
            }
        }

        private struct Particle
        {
            public float Age;
            public float Lifetime;
        }

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private MinMaxCurve m_StartDelay = 0f;
        [SerializeField] private MinMaxCurve m_StartLifetime = 5f;
        [SerializeField] private MinMaxCurve m_StartSpeed = 5f;
        [SerializeField] private MinMaxCurve m_StartSize = 1f;
        [SerializeField] private MinMaxCurve m_StartRotation = 0f;
        [SerializeField] private MinMaxGradient m_StartColor = Color.white;
        [SerializeField] private MinMaxCurve m_GravityModifier = 0f;
        [SerializeField] private float m_SimulationSpeed = 1f;
        [SerializeField] private ParticleSystemSimulationSpace m_SimulationSpace = ParticleSystemSimulationSpace.Local;
        [SerializeField] private ParticleSystemScalingMode m_ScalingMode = ParticleSystemScalingMode.Local;
        [SerializeField] private int m_MaxParticles = 1000;
        [SerializeField] private bool m_UseUnscaledTime;
        [SerializeField] private bool m_EmissionEnabled = true;
        [SerializeField] private MinMaxCurve m_RateOverTime = 10f;
        [SerializeField] private bool m_ShapeEnabled = true;
        [SerializeField] private ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        [SerializeField] private float m_ShapeRadius = 1f;
        [SerializeField] private Vector3 m_ShapePosition;
        [SerializeField] private Vector3 m_ShapeRotation;
        [SerializeField] private Vector3 m_ShapeScale = Vector3.one;

        [NonSerialized] private readonly List<Particle> m_Particles = new List<Particle>();
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Paused;
        [NonSerialized] private bool m_Emitting;
        [NonSerialized] private float m_Time;
        [NonSerialized] private float m_Delay;
        [NonSerialized] private float m_EmitCarry;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused; }
        }

        public bool isPaused
        {
            get { return m_Paused; }
        }

        public bool isEmitting
        {
            get { return m_Emitting && !m_Paused; }
        }

        /// <summary>Stopped, not paused, and every particle gone.</summary>
        public bool isStopped
        {
            get { return !m_Playing && !m_Paused && m_Particles.Count == 0; }
        }

        public int particleCount
        {
            get { return m_Particles.Count; }
        }

        /// <summary>Seconds into the current loop of the duration.</summary>
        public float time
        {
            get { return m_Time; }
            set { m_Time = Mathf.Clamp(value, 0f, m_Duration); }
        }

        public float duration
        {
            get { return m_Duration; }
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null) return new[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        public void Play()
        {
            Play(true);
        }

        /// <summary>Starts (or resumes when paused) this system and, by default, those under it.</summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.PlaySelf();
        }

        private void PlaySelf()
        {
            if (m_Paused)
            {
                m_Paused = false;
                return;
            }
            if (m_Playing) return;
            m_Playing = true;
            m_Emitting = true;
            m_Time = 0f;
            m_EmitCarry = 0f;
            m_Delay = m_StartDelay.Evaluate(0f, Random.value);
        }

        public void Pause()
        {
            Pause(true);
        }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_Playing || ps.m_Particles.Count > 0) ps.m_Paused = true;
            }
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        /// <summary>Stops emitting; the particles out live their lifetime unless the behaviour clears them.</summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = false;
                ps.m_Paused = false;
                ps.m_Emitting = false;
                ps.m_Time = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.m_Particles.Clear();
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) ps.m_Particles.Clear();
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_Playing || ps.m_Particles.Count > 0) return true;
            }
            return false;
        }

        /// <summary>Emits count particles at once (up to maxParticles), playing or not.</summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count && m_Particles.Count < m_MaxParticles; i++)
            {
                float life = m_StartLifetime.Evaluate(m_Duration > 0f ? m_Time / m_Duration : 0f, Random.value);
                m_Particles.Add(new Particle { Age = 0f, Lifetime = life });
            }
        }

        /// <summary>Runs the system forward by t seconds now.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (restart)
                {
                    ps.m_Particles.Clear();
                    ps.m_Playing = false;
                    ps.m_Paused = false;
                    ps.PlaySelf();
                }
                ps.Step(t);
                ps.m_Paused = true;
            }
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake) PlaySelf();
        }

        private void OnDisable()
        {
            m_Playing = false;
            m_Paused = false;
            m_Emitting = false;
            m_Particles.Clear();
        }

        private void Update()
        {
            if (m_Paused) return;
            Step((m_UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * m_SimulationSpeed);
        }

        private void Step(float dt)
        {
            if (dt <= 0f) return;
            for (int i = m_Particles.Count - 1; i >= 0; i--)
            {
                Particle p = m_Particles[i];
                p.Age += dt;
                if (p.Age >= p.Lifetime) m_Particles.RemoveAt(i);
                else m_Particles[i] = p;
            }
            if (!m_Playing) return;
            if (m_Delay > 0f)
            {
                float used = Mathf.Min(m_Delay, dt);
                m_Delay -= used;
                dt -= used;
                if (dt <= 0f) return;
            }
            float rate = m_EmissionEnabled && m_Emitting ? m_RateOverTime.Evaluate(m_Duration > 0f ? m_Time / m_Duration : 0f, Random.value) : 0f;
            float end = m_Time + dt;
            if (!m_Loop && end >= m_Duration)
            {
                // The last part of the duration emits, then the system stops emitting and ends when its particles are gone.
                EmitOver(rate, m_Duration - m_Time);
                m_Time = m_Duration;
                m_Emitting = false;
                m_Playing = m_Particles.Count > 0;
                if (!m_Playing) m_Time = 0f;
                return;
            }
            EmitOver(rate, dt);
            m_Time = m_Loop && m_Duration > 0f ? end % m_Duration : end;
        }

        private void EmitOver(float rate, float seconds)
        {
            if (rate <= 0f || seconds <= 0f) return;
            m_EmitCarry += rate * seconds;
            int n = Mathf.FloorToInt(m_EmitCarry);
            m_EmitCarry -= n;
            Emit(n);
        }
    }
}
