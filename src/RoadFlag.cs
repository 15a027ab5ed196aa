/*
 * Same drag-to-extend flag as the path version but driven by TheRoad, plus a centering helper.
 */
using UnityEngine;
using Mimenia.SDK.Road;

/// <summary>
/// Флаг дороги
/// </summary>
public class RoadFlag : RoadFlagBase
{
	protected override void Drag(ref Transform _draggedObject)
	{
		if (!TheRoad.Instance.EditMode || _draggedObject != null)
			return;
		_draggedObject = transform;

		// The first sample after a reset only stores the start point and returns.
		if (lastMousePosition == Vector3.zero || lastMousePosition == Input.mousePosition)
		{
			lastMousePosition = GameCamera.PointMouse();
			return;
		}

		var delta = Vector3.Distance(lastMousePosition, GameCamera.PointMouse());
		// Half a cell of pointer travel is needed before a point is added; shorter moves keep the
		// old sample.
		if (delta < TheRoad.Instance.CellWidth / 2f)
			return;

		lastMousePosition = GameCamera.PointMouse();

		var roadPoint = new RoadPoint(lastMousePosition, TheRoad.Instance);

		TheRoad.Instance.AddPoint(roadPoint, false);

		_draggedObject = transform;
	}

	public void MoveToCenter()
	{
		// PointToWorld is two-dimensional: its x and y become world x and z, at a fixed height of
		// 0.6.
		transform.position = new Vector3(TheRoad.Instance.CurrentPoint.PointToWorld.x, 0.6f, TheRoad.Instance.CurrentPoint.PointToWorld.y);
	}

	public override void MoveToDefault()
	{
		transform.position = new Vector3(TheRoad.Instance.CurrentPoint.PointToWorld.x, 0.6f, TheRoad.Instance.CurrentPoint.PointToWorld.y) + defaultPosition;
	}
}
