// Stand-in for UnityEngine.RectTransformUtility: converts between world, screen and RectTransform points (no camera: the screen is the canvas's world space).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>The screen point on the rect's plane, in the rect's local space; false when the camera's ray misses the plane.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                Vector3 normal = rect.rotation * Vector3.back;
                float along = Vector3.Dot(ray.direction, normal);
                if (Mathf.Abs(along) < 1e-6f)
                {
                    localPoint = Vector2.zero;
                    return false;
                }
                world = ray.origin + ray.direction * (Vector3.Dot(rect.position - ray.origin, normal) / along);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
