/*
 * Nudges the object once by a random offset within MaxOffset, then removes this component.
 */
using UnityEngine;

public class RandomOffset : MonoBehaviour
{
    public Vector3 MaxOffset;

    private void Awake()
    {
        transform.position += MaxOffset.RandomXYZ();
        Destroy(this);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(transform.position, MaxOffset * 2f);
    }
}
