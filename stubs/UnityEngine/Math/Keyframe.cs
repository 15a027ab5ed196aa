// Stand-in for UnityEngine's math types: Keyframe, one key of an AnimationCurve (pure math, real).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        /// <summary>Slope of the curve as it arrives at the key.</summary>
        public float inTangent;
        /// <summary>Slope of the curve as it leaves the key.</summary>
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }
    }
}
