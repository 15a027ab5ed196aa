/*
 * Fits a frame and its particle outline around a target, blending between two targets on each
 * update. OnUpdate gets a canvas-local centre and size for each target from GetSizeAndPos, eases
 * between them by the mix, then adds padding. A world-space target with a BoxCollider or MapObject
 * has its eight box corners written into a shared static array. GetScreenBounds then projects
 * those corners onto the canvas and takes their enclosing rectangle. Any other target is a single
 * projected point with zero size.
 */
using UnityEngine;
using Mimenia.SDK.GUI;
using UnityEngine.UI;

public class FloatingFrame : FloatingElement
{
    [SerializeField] private RectTransform sizeTransform;
    [SerializeField] private ParticleSystem part;
    [SerializeField] private RectTransform arrowRotation;
    public void SetRotation(float _angle)
    {
        // Puts the arrow's anchor on a circle around the centre: 0° gives (0.5, 1), the top
        // middle, and 90° gives (0, 0.5), the middle of the left edge.
        arrowRotation.anchorMax = arrowRotation.anchorMin = new Vector2(0.5f - 0.5f * Mathf.Sin(_angle * Mathf.Deg2Rad), 0.5f + 0.5f * Mathf.Cos(_angle * Mathf.Deg2Rad));
        arrowRotation.localRotation = Quaternion.Euler(0, 0, _angle);
    }
    public Vector4 Padding;

    /// <summary>
    /// Scratch buffer shared by every instance; ListBounds fills it, and GetScreenBounds must read
    /// it before the next fill.
    /// </summary>
    private static Vector3[] boxPointList = new Vector3[8];

    protected override void OnUpdate(TargetElement _left, TargetElement _right, float _mix)
    {
        Vector2 size, pos;

        // When both sides point at the same object, one lookup is enough and no easing is needed.
        if (object.ReferenceEquals(_left.Target, _right.Target))
        {
            GetSizeAndPos(_left, out pos, out size);
        }
        else
        {
            GetSizeAndPos(_left, out pos, out size);
            Vector2 size2, pos2;
            GetSizeAndPos(_right, out pos2, out size2);

            size = _left.Ease(size, size2, _mix);
            pos = _left.Ease(pos, pos2, _mix);
        }

        // Padding.x and Padding.z grow the frame on the negative-x and positive-x sides, so the
        // centre moves by half their difference: x = 10 and z = 0 adds 10 to the width and shifts
        // the centre by -5.
        rectTransform.localPosition = pos + new Vector2(Padding.x * -0.5f + Padding.z * 0.5f, Padding.y * -0.5f + Padding.w * 0.5f);
        sizeTransform.sizeDelta = size + new Vector2(Padding.x + Padding.z, Padding.y + Padding.w);
        ParticleSystem.ShapeModule _module = part.shape;
        // Keeps the particle shape 40 units wider and taller than the padded frame.
        _module.scale = new Vector3(sizeTransform.sizeDelta.x + 40, sizeTransform.sizeDelta.y + 40);
    }

    private void GetSizeAndPos(TargetElement _elem, out Vector2 _pos, out Vector2 _size)
    {
        switch (_elem.Space)
        {
            case UISpace.WorldSpace:

                BoxCollider collider = _elem.Target.GetComponent<BoxCollider>();

                if (collider != null)
                {
                    // The collider's centre and half-size are local, so the corners are moved into
                    // world space with the collider's matrix.
                    ListBounds(collider.center, collider.size * 0.5f, collider.transform.localToWorldMatrix);
                }
                else
                {
                    MapObject mapObj = _elem.Target.GetComponent<MapObject>();
                    if (mapObj != null)
                    {
                        // Raises the box by half its height so its base sits at the transform's
                        // position; the corners are already in world space.
                        ListBounds(mapObj.Transform.position + Vector3.up * mapObj.MapSize.y * 0.5f, mapObj.MapSize * 0.5f);
                    }
                    else
                    {
                        _pos = _elem.GetPosition(canvasRectT);
                        _size = Vector2.zero;
                        // Leaves before the screen-bounds step, so the target becomes a point.
                        break;
                    }
                }

                Rect _screenBox = this.GetScreenBounds(boxPointList);
                _size = _screenBox.size;
                _pos = _screenBox.center;

                break;
            case UISpace.ScreenSpace:
                _pos = _elem.GetPosition(canvasRectT);
                // In screen space the target must be a RectTransform, or this cast throws.
                _size = ((RectTransform)_elem.Target).rect.size;
                break;
            default:
                _pos = _elem.GetPosition(canvasRectT);
                _size = Vector2.zero;
                break;
        }
    }

    private void ListBounds(Vector3 cen, Vector3 ext, Matrix4x4? _transformMatrix = null)
    {
        boxPointList[0] = new Vector3(cen.x - ext.x, cen.y - ext.y, cen.z - ext.z);
        boxPointList[1] = new Vector3(cen.x + ext.x, cen.y - ext.y, cen.z - ext.z);
        boxPointList[2] = new Vector3(cen.x - ext.x, cen.y - ext.y, cen.z + ext.z);
        boxPointList[3] = new Vector3(cen.x + ext.x, cen.y - ext.y, cen.z + ext.z);
        boxPointList[4] = new Vector3(cen.x - ext.x, cen.y + ext.y, cen.z - ext.z);
        boxPointList[5] = new Vector3(cen.x + ext.x, cen.y + ext.y, cen.z - ext.z);
        boxPointList[6] = new Vector3(cen.x - ext.x, cen.y + ext.y, cen.z + ext.z);
        boxPointList[7] = new Vector3(cen.x + ext.x, cen.y + ext.y, cen.z + ext.z);

        if (_transformMatrix != null)
        {
            for (int i = boxPointList.Length - 1; i >= 0; i--)
            {
                boxPointList[i] = ((Matrix4x4)_transformMatrix).MultiplyPoint(boxPointList[i]);
            }
        }
    }

    public Rect GetScreenBounds(Vector3[] _points)
    {
        // Overwrites the caller's array with canvas-local points.
        for (int i = _points.Length - 1; i >= 0; i--)
        {
            _points[i] = WorldToGUIPoint(_points[i]);
        }

        Vector2 min = _points[0];
        Vector2 max = _points[0];

        foreach (Vector3 sp in _points)
        {
            min = Vector2.Min(min, sp);
            max = Vector2.Max(max, sp);
        }

        return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
    }

    public Vector2 WorldToGUIPoint(Vector3 world)
    {
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, world);

        // Maps the screen point into canvasRectT's local space, the space OnUpdate writes to
        // localPosition.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectT, screenPoint, GUIManager.Camera, out screenPoint);
        return screenPoint;
    }
}
