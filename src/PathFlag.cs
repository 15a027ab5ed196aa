/*
 * Flag that extends the shared Path in edit mode: dragging it drops a new road point each time the
 * pointer travels half a cell.
 */
using UnityEngine;
using Mimenia.SDK.Road;

/// <summary>
/// Флаг дороги
/// </summary>
public class PathFlag : RoadFlagBase
{
	protected override void Drag(ref Transform _draggedObject)
	{
		// Skips when editing is off or another handler has already claimed the drag; otherwise it
		// claims the drag itself.
		if (!Mimenia.SDK.Road.Path.Instance.EditMode || _draggedObject != null)
			return;
		_draggedObject = transform;

		if (lastMousePosition == Vector3.zero || lastMousePosition == Input.mousePosition)
		{
			lastMousePosition = GameCamera.PointMouse();
			return;
		}

		// Points are added only after moving at least CellWidth/2, e.g. 1 unit for a CellWidth of
		// 2.
		var delta = Vector3.Distance(lastMousePosition, GameCamera.PointMouse());
		if (delta < Mimenia.SDK.Road.Path.Instance.CellWidth / 2f)
			return;

		lastMousePosition = GameCamera.PointMouse();

		var roadPoint = new RoadPoint(lastMousePosition, Mimenia.SDK.Road.Path.Instance);

		Mimenia.SDK.Road.Path.Instance.AddPoint(roadPoint, false);

		_draggedObject = transform;
	}

	public override void MoveToDefault()
	{
		transform.position = new Vector3(Mimenia.SDK.Road.Path.Instance.CurrentPoint.PointToWorld.x, 0.6f, Mimenia.SDK.Road.Path.Instance.CurrentPoint.PointToWorld.y) + defaultPosition;
	}
}
