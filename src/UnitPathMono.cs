/*
 * Holds a UnitPath and calls its Init on Awake, in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UnitPathMono : MonoBehaviour
{
    public UnitPath Path = new UnitPath();

    private void Awake()
    {
        Path.Init();
    }
}
