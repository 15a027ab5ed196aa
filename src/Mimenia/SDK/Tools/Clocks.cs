using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    /// Игровые часы: время в секундах Unix, тик раз в секунду и таймеры, вызывающие действие в назначенное время.
    /// The clock runs on from the device's clock at start by the engine's real time, and a restart
    /// of the engine within the same run goes on from where it stopped.
    /// </summary>
    public static class Clocks
    {
        private class Ticker : MonoBehaviour
        {
            private int lastTime;

            private void Update()
            {
                int now = time;
                if (now == lastTime)
                {
                    return;
                }
                lastTime = now;
                foreach (KeyValuePair<object, Timer> pair in new List<KeyValuePair<object, Timer>>(timers))
                {
                    if (pair.Value.At <= now && timers.ContainsKey(pair.Key) && timers[pair.Key] == pair.Value)
                    {
                        timers.Remove(pair.Key);
                        pair.Value.Action();
                    }
                }
                if (onTick == null) return;
                // Each listener hears the tick even when another one fails.
                foreach (Action listener in onTick.GetInvocationList())
                {
                    try
                    {
                        listener();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private class Timer
        {
            public double At;
            public Action Action;
        }

        private static readonly Dictionary<object, Timer> timers = new Dictionary<object, Timer>();
        private static Ticker ticker;
        private static event Action onTick;
        private static double start = -1d;
        private static float lastReal;

        /// <summary>
        /// Now, in whole seconds of Unix time.
        /// </summary>
        public static int time
        {
            get
            {
                float real = Time.realtimeSinceStartup;
                if (start < 0d)
                {
                    start = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                }
                else if (real < lastReal)
                {
                    start += Math.Ceiling(lastReal);
                }
                lastReal = real;
                return (int)(start + Math.Floor(real));
            }
        }

        /// <summary>
        /// Raised once a second.
        /// </summary>
        public static event Action OnTick
        {
            add
            {
                Run();
                onTick += value;
            }
            remove { onTick -= value; }
        }

        private static Ticker Run()
        {
            if (ticker == null)
            {
                GameObject go = new GameObject("Clocks");
                UnityEngine.Object.DontDestroyOnLoad(go);
                ticker = go.AddComponent<Ticker>();
            }
            return ticker;
        }

        /// <summary>
        /// Calls _action once the clock reaches _time; a new subscription of the same key replaces the old one.
        /// </summary>
        public static void Subscribe(object _key, double _time, Action _action)
        {
            Run();
            timers[_key] = new Timer { At = _time, Action = _action };
        }

        public static void Unsubscribe(object _key)
        {
            timers.Remove(_key);
        }

        public static bool IsSubscribed(object _key)
        {
            return timers.ContainsKey(_key);
        }

        /// <summary>
        /// Runs a coroutine that belongs to no scene object.
        /// </summary>
        public static Coroutine Coroutine(IEnumerator _routine)
        {
            return Run().StartCoroutine(_routine);
        }

        /// <summary>
        /// Seconds as a short text: "45s", "3m 05s", "2h 07m" or "1d 04h".
        /// </summary>
        public static string SecToTime(float _seconds)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Max(0d, Math.Ceiling(_seconds)));
            if (span.TotalDays >= 1d) return (int)span.TotalDays + "d " + span.Hours.ToString("00") + "h";
            if (span.TotalHours >= 1d) return (int)span.TotalHours + "h " + span.Minutes.ToString("00") + "m";
            if (span.TotalMinutes >= 1d) return (int)span.TotalMinutes + "m " + span.Seconds.ToString("00") + "s";
            return span.Seconds + "s";
        }
    } // class Clocks
} // namespace Mimenia.SDK.Tools
