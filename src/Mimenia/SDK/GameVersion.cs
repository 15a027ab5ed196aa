/*
 * Holds a three-part version number, reads it from dotted text such as Application.version, and
 * orders two versions by Major, then Minor, then Build. All four comparison operators go through
 * CompareTo.
 */
using System;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// Версия игры вида "1.2.3"; сравнивается по частям слева направо.
    /// </summary>
    [Serializable]
    public struct GameVersion : IComparable<GameVersion>
    {
        public int Major;
        public int Minor;
        public int Build;

        /// <summary>
        /// Omitted parts default to zero, so new GameVersion(2) is 2.0.0.
        /// </summary>
        public GameVersion(int _major, int _minor = 0, int _build = 0)
        {
            Major = _major;
            Minor = _minor;
            Build = _build;
        }

        /// <summary>
        /// The version of this build, read from Application.version.
        /// </summary>
        public static GameVersion Current
        {
            get { return Parse(Application.version); }
        }

        /// <summary>
        /// Missing or unreadable parts count as 0, so "2" is 2.0.0.
        /// </summary>
        public static GameVersion Parse(string _text)
        {
            // Null is read as empty text, which gives one unreadable part and so 0.0.0.
            string[] parts = (_text ?? string.Empty).Split('.');
            int[] values = new int[3];
            for (int i = 0; i < values.Length && i < parts.Length; i++)
            {
                // TryParse leaves 0 in the slot when a part is not a number, so "1.x.3" gives
                // 1.0.3.
                int.TryParse(parts[i], out values[i]);
            }
            return new GameVersion(values[0], values[1], values[2]);
        }

        /// <summary>
        /// Parts compare as numbers, not as text: 1.10.0 is above 1.9.0 because Minor 10 is greater
        /// than 9.
        /// </summary>
        public int CompareTo(GameVersion _other)
        {
            if (Major != _other.Major) return Major.CompareTo(_other.Major);
            if (Minor != _other.Minor) return Minor.CompareTo(_other.Minor);
            return Build.CompareTo(_other.Build);
        }

        public static bool operator <(GameVersion _left, GameVersion _right)
        {
            return _left.CompareTo(_right) < 0;
        }

        public static bool operator >(GameVersion _left, GameVersion _right)
        {
            return _left.CompareTo(_right) > 0;
        }

        public static bool operator <=(GameVersion _left, GameVersion _right)
        {
            return _left.CompareTo(_right) <= 0;
        }

        public static bool operator >=(GameVersion _left, GameVersion _right)
        {
            return _left.CompareTo(_right) >= 0;
        }

        public override string ToString()
        {
            // Always writes three parts, so Parse("2").ToString() gives "2.0.0".
            return Major + "." + Minor + "." + Build;
        }
    } // struct GameVersion
} // namespace Mimenia.SDK
