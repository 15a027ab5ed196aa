/*
 * Base for draggable road flags: while enabled it listens to camera drag events, and subclasses
 * supply the drag step and the reset placement.
 */
using UnityEngine;

namespace Mimenia.SDK.Road
{
	/// <summary>
	/// Флаг дороги
	/// </summary>
	public abstract class RoadFlagBase : MonoBehaviour
	{
		/// <summary>
		/// Last sampled pointer point; zero means no drag is in progress, so the next Drag only
		/// records a start.
		/// </summary>
		protected Vector3 lastMousePosition;
		public Vector3 defaultPosition;

		public void OnEnable()
		{
			GameCamera.OnTryObjectDrag += Drag;
			GameCamera.OnDragEnd += EndDrag;
		}

		public void OnDisable()
		{
			GameCamera.OnTryObjectDrag -= Drag;
			GameCamera.OnDragEnd -= EndDrag;
		}

		protected abstract void Drag(ref Transform _draggedObject);

		private void EndDrag(MapObject _obj)
		{
			lastMousePosition = Vector3.zero;
		}
		public abstract void MoveToDefault();
	}
}
