// Stand-in for UnityEngine's math types: Random, a seedable generator over System.Random (pure math, real).
using System;

namespace UnityEngine
{
    public static class Random
    {
        // 2^24: floats in 0..1 are drawn on this grid so that both ends can come out.
        private const int FloatSteps = 1 << 24;

        private static System.Random generator = new System.Random();

        /// <summary>Restarts the sequence: the same seed gives the same numbers.</summary>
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

        /// <summary>A point inside or on the circle of radius 1, uniformly over the area.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * Math.PI * 2.0;
                double radius = Math.Sqrt(value);
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }

        /// <summary>A point inside or on the sphere of radius 1, uniformly over the volume.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 direction = onUnitSphere;
                float radius = (float)Math.Pow(value, 1.0 / 3.0);
                return direction * radius;
            }
        }

        /// <summary>A point on the surface of the sphere of radius 1, uniformly.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                double z = generator.NextDouble() * 2.0 - 1.0;
                double angle = generator.NextDouble() * Math.PI * 2.0;
                double ring = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(ring * Math.Cos(angle)), (float)(ring * Math.Sin(angle)), (float)z);
            }
        }

        /// <summary>A uniformly distributed rotation.</summary>
        public static Quaternion rotationUniform
        {
            get
            {
                double u1 = generator.NextDouble();
                double u2 = generator.NextDouble() * Math.PI * 2.0;
                double u3 = generator.NextDouble() * Math.PI * 2.0;
                double a = Math.Sqrt(1.0 - u1);
                double b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)),
                    (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }

        public static Quaternion rotation
        {
            get { return rotationUniform; }
        }

        public static Color ColorHSV()
        {
            return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax)
        {
            return ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        }

        /// <summary>A colour whose hue, saturation, value and alpha are each drawn between their bounds.</summary>
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color result = Color.HSVToRGB(h, s, v, true);
            result.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return result;
        }
    }
}
