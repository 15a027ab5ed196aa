/*
 * Clickable map object exposing its Unity object, transform, size, and clickable and dynamic
 * flags.
 */
using UnityEngine;


public interface IMapObject : IClickable {
    GameObject gameObject { get; }
    Transform transform { get; }
    Vector3 Size { get; }
    bool IsClickable { get; }
    bool IsDynamic { get; }
}
