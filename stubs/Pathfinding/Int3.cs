// Stand-in for A* Pathfinding's Int3: a node position in whole millimetres, cast to and from Vector3.
using System;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>
    /// Only the casts, equality, hash and text are given here, while A* Pathfinding's Int3 also has
    /// arithmetic operators and magnitudes.
    /// </summary>
    [Serializable]
    public struct Int3 : IEquatable<Int3>
    {
        public const float FloatPrecision = 1000f;
        public const float PrecisionFactor = 0.001f;

        public int x;
        public int y;
        public int z;

        public Int3(int _x, int _y, int _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static explicit operator Vector3(Int3 _ob)
        {
            return new Vector3(_ob.x * PrecisionFactor, _ob.y * PrecisionFactor, _ob.z * PrecisionFactor);
        }

        public static explicit operator Int3(Vector3 _ob)
        {
            return new Int3(
                (int)Math.Round(_ob.x * FloatPrecision),
                (int)Math.Round(_ob.y * FloatPrecision),
                (int)Math.Round(_ob.z * FloatPrecision));
        }

        public static bool operator ==(Int3 _lhs, Int3 _rhs)
        {
            return _lhs.x == _rhs.x && _lhs.y == _rhs.y && _lhs.z == _rhs.z;
        }

        public static bool operator !=(Int3 _lhs, Int3 _rhs)
        {
            return !(_lhs == _rhs);
        }

        public bool Equals(Int3 _other)
        {
            return this == _other;
        }

        public override bool Equals(object _obj)
        {
            return _obj is Int3 && this == (Int3)_obj;
        }

        public override int GetHashCode()
        {
            return x * 73856093 ^ y * 19349663 ^ z * 83492791;
        }

        public override string ToString()
        {
            return "( " + x + ", " + y + ", " + z + ")";
        }
    }
}
