// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener: nothing is heard; a source keeps its settings, plays its clip through its length (or loops) and records every clip it was asked to play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }

    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Channels = 1;
        [SerializeField] private int m_Frequency = 44100;

        private AudioClip()
        {
        }

        /// <summary>A clip of lengthSamples samples per channel at frequency samples per second.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            EngineLoop.RegisterAsset(clip);
            return clip;
        }

        /// <summary>Seconds.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        public int samples
        {
            get { return m_Samples; }
        }

        public int channels
        {
            get { return m_Channels; }
        }

        public int frequency
        {
            get { return m_Frequency; }
        }

        public AudioDataLoadState loadState
        {
            get { return AudioDataLoadState.Loaded; }
        }

        public AudioClipLoadType loadType
        {
            get { return AudioClipLoadType.DecompressOnLoad; }
        }

        public bool LoadAudioData()
        {
            return true;
        }

        public bool UnloadAudioData()
        {
            return true;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        /// <summary>The master volume, 0..1.</summary>
        public static float volume { get; set; } = 1f;

        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_SpatialBlend;
        [SerializeField] private int m_Priority = 128;
        [SerializeField] private bool m_IgnoreListenerPause;

        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Paused;
        [NonSerialized] private float m_Time;
        [NonSerialized] private float m_Delay;
        [NonSerialized] private readonly List<AudioClip> m_PlayLog = new List<AudioClip>();
        [NonSerialized] private readonly List<float> m_OneShotEnds = new List<float>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (ReferenceEquals(m_Clip, value)) return;
                m_Clip = value;
                m_Time = 0f;
            }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = Mathf.Clamp(value, -3f, 3f); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = Mathf.Clamp01(value); }
        }

        public int priority
        {
            get { return m_Priority; }
            set { m_Priority = Mathf.Clamp(value, 0, 256); }
        }

        public bool ignoreListenerPause
        {
            get { return m_IgnoreListenerPause; }
            set { m_IgnoreListenerPause = value; }
        }

        /// <summary>Playing its clip (not paused, not past the end of a clip that doesn't loop), or a one-shot still sounding.</summary>
        public bool isPlaying
        {
            get { return (m_Playing && !m_Paused) || m_OneShotEnds.Count > 0; }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get { return m_Time; }
            set { m_Time = m_Clip != null ? Mathf.Clamp(value, 0f, m_Clip.length) : 0f; }
        }

        public int timeSamples
        {
            get { return m_Clip != null ? (int)(m_Time * m_Clip.frequency) : 0; }
            set { time = m_Clip != null ? (float)value / m_Clip.frequency : 0f; }
        }

        /// <summary>The stand-in's record: every clip this source was asked to play (Play and PlayOneShot), in order.</summary>
        public IReadOnlyList<AudioClip> PlayLog
        {
            get { return m_PlayLog; }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void Play(ulong delay)
        {
            // delay counts samples at 44.1 kHz, as Unity's old overload.
            PlayDelayed(delay / 44100f);
        }

        public void PlayDelayed(float delay)
        {
            if (m_Clip == null) return;
            m_PlayLog.Add(m_Clip);
            m_Playing = true;
            m_Paused = false;
            m_Time = 0f;
            m_Delay = Mathf.Max(0f, delay);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            m_PlayLog.Add(clip);
            m_OneShotEnds.Add(clip.length / Mathf.Max(Mathf.Abs(m_Pitch), 0.01f));
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_OneShotEnds.Clear();
        }

        public void Pause()
        {
            if (m_Playing) m_Paused = true;
        }

        public void UnPause()
        {
            m_Paused = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        /// <summary>Makes a temporary object with a source that plays the clip and goes when it ends, as Unity.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake && !m_Playing) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            if (AudioListener.pause && !m_IgnoreListenerPause) return;
            float dt = Time.unscaledDeltaTime;
            for (int i = m_OneShotEnds.Count - 1; i >= 0; i--)
            {
                m_OneShotEnds[i] -= dt;
                if (m_OneShotEnds[i] <= 0f) m_OneShotEnds.RemoveAt(i);
            }
            if (!m_Playing || m_Paused || m_Clip == null) return;
            if (m_Delay > 0f)
            {
                float used = Mathf.Min(m_Delay, dt);
                m_Delay -= used;
                dt -= used;
            }
            m_Time += dt * m_Pitch;
            float len = m_Clip.length;
            if (m_Time < len) return;
            if (m_Loop && len > 0f)
            {
                m_Time %= len;
            }
            else
            {
                m_Playing = false;
                m_Time = 0f;
            }
        }
    }
}
