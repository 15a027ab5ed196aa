using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    /// The player's tutorials: how many times each was played through (kept by the tutorial's name)
    /// and which are playing. While a tutorial that is not weak plays, the tutorials are not saved.
    /// </summary>
    public class Tutorials : PlayerStored
    {
        public new const string NameShort = "tut";
        public new const string NameFull = "Tutorials";

        /// <summary>A tutorial has begun; the number is its play count so far.</summary>
        public static event Action<Tutorial, int> OnBegin;
        /// <summary>A tutorial has ended; the number is its play count, this play included when it was played through.</summary>
        public static event Action<Tutorial, int> OnEnd;

        private static readonly List<Tutorial> playing = new List<Tutorial>();

        [Tooltip("Обучение, которое начинается, пока игрок его ещё не прошёл")]
        public Tutorial StartTutorial;

        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public static bool IsPlaying(Tutorial _tutorial)
        {
            return playing.Contains(_tutorial);
        }

        public static int PlayCount(Tutorial _tutorial)
        {
            return Current.counts.GetOrDefault(_tutorial.name);
        }

        private static Tutorials Current
        {
            get { return Player.Current.GetComponent<Tutorials>(); }
        }

        internal static void Begin(Tutorial _tutorial)
        {
            playing.Add(_tutorial);
            OnBegin.Execute(_tutorial, PlayCount(_tutorial));
        }

        internal static void End(Tutorial _tutorial, bool _complete)
        {
            playing.Remove(_tutorial);
            int count = PlayCount(_tutorial);
            if (_complete) Current.counts[_tutorial.name] = ++count;
            OnEnd.Execute(_tutorial, count);
        }

        public override bool CanSave()
        {
            return base.CanSave() && playing.TrueForAll(_tutorial => _tutorial.IsWeak);
        }

        public override JsonObject Serialize()
        {
            JsonObject data = new JsonObject();
            foreach (var count in counts)
            {
                data[count.Key] = count.Value;
            }
            return data;
        }

        public override void Deserialize(JsonObject _data)
        {
            counts.Clear();
            if (_data == null) return;
            foreach (var count in _data)
            {
                counts[count.Key] = count.Value.Cast(0);
            }
        }

        private void OnEnable()
        {
            Player.OnAfterLoaded += OnLoaded;
        }

        private void OnDisable()
        {
            Player.OnAfterLoaded -= OnLoaded;
        }

        private void OnLoaded(Player _player, bool _isFirstLoad)
        {
            if (_player == Player && StartTutorial != null && PlayCount(StartTutorial) == 0)
            {
                StartTutorial.Begin();
            }
        }
    }
}
