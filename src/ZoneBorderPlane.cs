using UnityEngine;

/// <summary>
/// The drawn border of a zone, stretched between its corners.
/// </summary>
public abstract class ZoneBorderPlane : MonoBehaviour
{
    public abstract void SetSize(Vector3 _min, Vector3 _max);
}
