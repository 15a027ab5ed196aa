/*
 * Re-applies the billboard rotation toward the main camera every frame.
 */
using UnityEngine;

public class BillboardRealtime : MonoBehaviour
{
    public bool NullifyZ = true;

    void Update()
    {
        Billboard.ApplyBillboardRotation(transform, Camera.main, NullifyZ: NullifyZ);
    }
}
