// Stand-in for UnityEngine's math types: Random, a seedable generator over System.Random (pure math, real).
using System;

namespace UnityEngine
{
    public static class Random
    {
        // 2^24: floats in 0..1 are drawn on this grid so that both ends can come out.
        private const int FloatSteps = 1 << 24;

        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>0..1, both inclusive.</summary>
        public static float value
        {
            get { return generator.Next(FloatSteps + 1) / (float)FloatSteps; }
        }

        /// <summary>minInclusive..maxInclusive; the order of the bounds does not matter.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            float result = minInclusive + (maxInclusive - minInclusive) * t;
            float low = Math.Min(minInclusive, maxInclusive);
            float high = Math.Max(minInclusive, maxInclusive);
            return Mathf.Clamp(result, low, high);
        }

        /// <summary>
        /// minInclusive..maxExclusive - 1. When they are equal, minInclusive; when min is greater,
        /// a number in maxExclusive + 1..minInclusive.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                long span = (long)maxExclusive - minInclusive;
                return (int)(minInclusive + NextLong(span));
            }
            long backSpan = (long)minInclusive - maxExclusive;
            return (int)(minInclusive - NextLong(backSpan));
        }

        private static long NextLong(long span)
        {
            if (span <= int.MaxValue)
            {
                return generator.Next((int)span);
            }
            return generator.NextInt64(span);
        }
    }
}
