// Stand-in for UnityEngine's math types: AnimationCurve, keys joined by Hermite segments (pure math, real).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys sorted by time; between two keys the value follows the cubic Hermite spline of their
    /// values and tangents. Before the first key and after the last one the curve holds their values.
    /// </summary>
    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        // Serialised under the engine's own field name; the keys property below is the public face.
        public Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>A copy of the keys; setting it sorts them by time.</summary>
        public Keyframe[] keys
        {
            get
            {
                Keyframe[] copy = new Keyframe[Curve.Length];
                Array.Copy(Curve, copy, copy.Length);
                return copy;
            }
            set
            {
                Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                SortKeys(copy);
                m_Curve = copy;
            }
        }

        private Keyframe[] Curve
        {
            get
            {
                if (m_Curve == null)
                {
                    m_Curve = new Keyframe[0];
                }
                return m_Curve;
            }
        }

        private static void SortKeys(Keyframe[] keys)
        {
            // Stable, so keys at equal times keep their order.
            List<Keyframe> list = new List<Keyframe>(keys);
            for (int i = 1; i < list.Count; i++)
            {
                Keyframe key = list[i];
                int j = i - 1;
                while (j >= 0 && list[j].time > key.time)
                {
                    list[j + 1] = list[j];
                    j--;
                }
                list[j + 1] = key;
            }
            list.CopyTo(keys);
        }

        /// <summary>The curve's value at time.</summary>
        public float Evaluate(float time)
        {
            Keyframe[] curve = Curve;
            int count = curve.Length;
            if (count == 0)
            {
                return 0f;
            }
            if (count == 1 || time <= curve[0].time)
            {
                return curve[0].value;
            }
            if (time >= curve[count - 1].time)
            {
                return curve[count - 1].value;
            }
            int right = 1;
            while (right < count - 1 && curve[right].time < time)
            {
                right++;
            }
            return EvaluateSegment(curve[right - 1], curve[right], time);
        }

        private static float EvaluateSegment(Keyframe left, Keyframe right, float time)
        {
            float dt = right.time - left.time;
            if (dt <= 0f)
            {
                return right.value;
            }
            // An infinite tangent makes the segment a step that holds the left value.
            if (float.IsInfinity(left.outTangent) || float.IsInfinity(right.inTangent))
            {
                return left.value;
            }
            float s = (time - left.time) / dt;
            float s2 = s * s;
            float s3 = s2 * s;
            float h00 = 2f * s3 - 3f * s2 + 1f;
            float h10 = s3 - 2f * s2 + s;
            float h01 = -2f * s3 + 3f * s2;
            float h11 = s3 - s2;
            return h00 * left.value + h10 * dt * left.outTangent + h01 * right.value + h11 * dt * right.inTangent;
        }

        public override bool Equals(object o)
        {
            return Equals(o as AnimationCurve);
        }

        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            Keyframe[] mine = Curve;
            Keyframe[] theirs = other.Curve;
            if (mine.Length != theirs.Length)
            {
                return false;
            }
            for (int i = 0; i < mine.Length; i++)
            {
                if (!mine[i].Equals(theirs[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (Keyframe key in Curve)
            {
                hash = hash * 31 + key.GetHashCode();
            }
            return hash;
        }
    }
}
