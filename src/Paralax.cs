/*
 * Shifts the object from its start position by a fraction of the camera's offset from a center
 * point, separately along the camera's right and up axes. It enables a mesh only while the shifted
 * position lies above a zoom-dependent height.
 */
using UnityEngine;

public class Paralax : MonoBehaviour
{
    public MeshRenderer DisabledMesh;
    public Vector2 ParalaxLevel = new Vector2(0.1f, 0.05f);
    public Vector2 YBorder;

    Vector3 startPosition;
    Transform trans;
    Vector3 right, up;
    Vector3 paralaxCenter;
    bool isVisible = true;

    void Awake()
    {
        trans = transform;
        startPosition = trans.position;
    }

    void OnEnable()
    {
        right = Camera.main.transform.right;
        up = Camera.main.transform.up;
        paralaxCenter = GameCamera.PointRaycast(startPosition);
    }

    void LateUpdate()
    {
        Vector3 pos = paralaxCenter - GameCamera.PointCamera();

        trans.position = startPosition
            + ParalaxLevel.x * right * Vector3.Dot(right, pos)
            + ParalaxLevel.y * up * Vector3.Dot(up, pos);

        // The threshold goes from YBorder.x to YBorder.y as camera zoom rises, without clamping.
        bool paralaxVisible = Vector3.Dot(up, trans.position) > Mathf.LerpUnclamped(YBorder.x, YBorder.y, GameCamera.Instance.zoom);

        if (paralaxVisible != isVisible)
        {
            DisabledMesh.enabled = paralaxVisible;
            isVisible = paralaxVisible;
        }
    }
}
