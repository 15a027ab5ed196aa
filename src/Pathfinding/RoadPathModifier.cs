/*
 * Path modifier that shifts each path point sideways from the travel direction, and adds fixed
 * offsets weighted by how much each segment runs along X or Z.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Util;


namespace Pathfinding
{
    [System.Serializable]
    public class RoadPathModifier : MonoModifier
    {
        public Vector3 AbsoluteOffsetX = new Vector3(0f, 0.2f, 0f);
        public Vector3 AbsoluteOffsetZ = new Vector3(0.2f, 0f, 0f);
        public float Offset = 0.5f;

        public RoadPathModifier()
        {
        }

        public override int Order
        {
            get
            {
                return 5;
            }
        }

        /// <summary>
        /// Skips a null vectorPath. Otherwise it swaps in the new list and returns the old one to
        /// the pool.
        /// </summary>
        public override void Apply(Path p)
        {
            if (p.vectorPath == null)
            {
                Debug.LogWarning("Can't process NULL path (has another modifier logged an error?)");
                return;
            }
            List<Vector3> list = this.OffsetPath(p.vectorPath);
            if (list != p.vectorPath)
            {
                ListPool<Vector3>.Release(p.vectorPath);
                p.vectorPath = list;
            }
        }


        /// <summary>
        /// The result has one more point than the input: the raw start first, then an offset copy
        /// of every point. It needs at least two points, because the first step reads path[1].
        /// </summary>
        public List<Vector3> OffsetPath(List<Vector3> path)
        {
            List<Vector3> list = ListPool<Vector3>.Claim();
            list.Add(path[0]);
            for (int i = 0; i < path.Count; i++)
            {
                Vector3 zero;
                if (i == 0)
                {
                    zero = path[i + 1] - path[i];
                }
                else
                {
                    zero = path[i] - path[i - 1];
                }
                // zero is the incoming segment direction. zero2 is a smoothed direction: 30% of
                // the span two points ahead plus 70% of the span around the point.
                Vector3 zero2;
                if (i == 0)
                {
                    zero2 = path.GetClamped(i + 1) - path.GetClamped(i);
                }
                else
                {
                    zero2 = (path.GetClamped(i + 2) - path.GetClamped(i)) * 0.3f + (path.GetClamped(i + 1) - path.GetClamped(i - 1)) * 0.7f;
                }
                zero.Normalize();
                zero2.Normalize();
                // vector is zero turned a quarter turn in XZ. num shrinks the side offset by how
                // far the smoothed direction leans: with dot d, d = 0.5 gives 1 − 0.75 = 0.25, and
                // d = −0.5 gives 1 − 0.5 = 0.5.
                Vector3 vector = new Vector3(zero.z, 0f, -zero.x);
                float num = 1f - (Mathf.Max(Vector3.Dot(vector, zero2), 0f) * 3f - Mathf.Min(Vector3.Dot(vector, zero2), 0f) * 2f) * 0.5f;
                // Offset times num is applied across the smoothed direction, with AbsoluteOffsetX
                // weighted by the segment's X share and AbsoluteOffsetZ by its Z share.
                zero = new Vector3(zero2.z, 0f, -zero2.x) * this.Offset * num + this.AbsoluteOffsetX * Mathf.Abs(Vector3.Dot(zero, Vector3.right)) + this.AbsoluteOffsetZ * Mathf.Abs(Vector3.Dot(zero, Vector3.forward));
                list.Add(path[i] + zero);
            }
            return list;
        }
    }
}
