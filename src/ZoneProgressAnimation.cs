/*
 * Marker shown over a zone during its unlock timer. Subclasses can override setup and removal.
 */
using UnityEngine;

/// <summary>
/// Визуальный показатель прогресса перезарядки зоны
/// </summary>
public class ZoneProgressAnimation : MonoBehaviour
{
    public virtual void Init(Area _area)
    {
        transform.position = _area.Center;
        // Spans the zone's x and z extent; the height stays 1.
        transform.localScale = new Vector3(_area.Size.x, 1, _area.Size.z);
    }

    public virtual void DestroyAnimated()
    {
        Destroy(gameObject);
    }
}
