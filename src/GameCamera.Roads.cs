using UnityEngine;

/// <summary>
/// What the roads, the flags, the parallax and the orientation ask of the camera: points of the ground under the
/// screen, the mouse and an object; the drag of a non-map object (a road flag); the zoom range.
/// </summary>
public partial class GameCamera
{
	public delegate void ObjectDragHandler(ref Transform _draggedObject);

	/// <summary>
	/// A drag that holds no map object is offered to the handlers first: one that sets the transform takes the
	/// drag, and the camera stays; the end of it raises OnDragEnd with null.
	/// </summary>
	public static event ObjectDragHandler OnTryObjectDrag;

	private bool objectDragged;

	/// <summary>
	/// Whether a handler of OnTryObjectDrag took this drag step.
	/// </summary>
	private bool TryObjectDrag()
	{
		Transform draggedObject = null;
		if (OnTryObjectDrag != null)
			OnTryObjectDrag(ref draggedObject);
		objectDragged |= draggedObject != null;
		return draggedObject != null;
	}

	/// <summary>
	/// The ground point under a screen point, seen by the camera (the game camera when null).
	/// </summary>
	public static Vector3 PointScreen2World(Vector2 _screenPoint, Camera _camera = null)
	{
		return Ground((_camera != null ? _camera : Instance.Camera).ScreenPointToRay(_screenPoint));
	}

	public static Vector3 PointMouse()
	{
		return PointScreen2World(Input.mousePosition);
	}

	/// <summary>
	/// The ground point that a point above it hides from the camera.
	/// </summary>
	public static Vector3 PointRaycast(Vector3 _point)
	{
		return Ground(new Ray(_point, Instance.transform.forward));
	}

	/// <summary>
	/// Sizes of the view at the nearest (zoom 0) and the farthest (zoom 1).
	/// </summary>
	public void SetZoomMinMax(float _min, float _max)
	{
		nearSize = _min;
		farSize = _max;
		SetZoom(zoom);
	}

	public void SetZoomValue(ZoomLevel _level, float _value)
	{
		ZoomValues[(int)_level] = _value;
	}
}
