// Stand-in for UnityEngine's 3D physics queries: Physics.Raycast tests a ray against the boxes of the enabled BoxColliders (no simulation).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public float distance { get; set; }

        /// <summary>
        /// This is always the hit collider's own transform, unlike Unity, which gives the transform
        /// of the collider's attached Rigidbody when it has one.
        /// </summary>
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        // The distance to the box (0 from inside), or -1: a slab test in the box's space.
        internal float Distance(Ray ray)
        {
            Vector3 dir = ray.direction.normalized;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + dir) - o;
            // Because near starts at 0, a ray whose origin lies inside the box hits it at distance
            // 0, unlike Unity, whose raycasts do not detect colliders they start inside.
            float near = 0f;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float min = m_Center[axis] - Mathf.Abs(m_Size[axis]) * 0.5f;
                float max = m_Center[axis] + Mathf.Abs(m_Size[axis]) * 0.5f;
                if (Mathf.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < min || o[axis] > max) return -1f;
                    continue;
                }
                float t1 = (min - o[axis]) / d[axis];
                float t2 = (max - o[axis]) / d[axis];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far && dir != Vector3.zero ? near : -1f;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            foreach (RaycastHit hit in RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction))
            {
                if (hitInfo.m_Collider == null || hit.distance < hitInfo.distance) hitInfo = hit;
            }
            return hitInfo.m_Collider != null;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            bool triggers = queryTriggerInteraction == QueryTriggerInteraction.Collide || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (box.isTrigger && !triggers) || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float distance = box.Distance(ray);
                if (distance >= 0f && distance <= maxDistance) hits.Add(new RaycastHit { m_Collider = box, distance = distance });
            }
            return hits.ToArray();
        }
    }
}
