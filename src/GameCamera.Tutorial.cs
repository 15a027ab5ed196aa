using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// What the tutorial asks of the camera: zoom levels, moves to a point with a reach event, following,
/// blocking the controls and the click event.
/// </summary>
public partial class GameCamera : IPointerClickHandler
{
	public enum ZoomLevel
	{
		Default,
		Normal,
		Close
	}

	/// <summary>
	/// The camera has reached the point of Show.
	/// </summary>
	public static event Action OnCameraReach;

	/// <summary>
	/// A click on the map: the object under the pointer (null over nothing) and whether clicks are allowed now.
	/// </summary>
	public static event Action<Transform, bool> OnClick;

	[Tooltip("Значения zoom для уровней ZoomLevel по порядку")]
	public float[] ZoomValues = { 0.5f, 0.5f, 0.1f };

	public float ShowDurationDefault = 1f;

	private Transform[] followed;

	/// <summary>
	/// Everything but the given restrictions stays allowed for the owner; a later Allow of the owner replaces it.
	/// </summary>
	public static void Block(object _owner, Restrictions _restrictions)
	{
		Allow(_owner, Restrictions.Everything & ~_restrictions, null);
	}

	/// <summary>
	/// Gives back what Block took from the owner.
	/// </summary>
	public static void Unblock(object _owner)
	{
		Disallow(_owner);
	}

	/// <summary>
	/// The permissions keep the target lists themselves, so a change of the lists takes effect at once:
	/// nothing is left to rebuild.
	/// </summary>
	public static void UpdateRestrictions()
	{
	}

	public float GetZoomValue(ZoomLevel _level)
	{
		return ZoomValues[(int)_level];
	}

	/// <summary>
	/// Zooms to the level in half a second, or at once.
	/// </summary>
	public void Zoom(ZoomLevel _level, bool _instant = false)
	{
		StartCoroutine(Zooming(GetZoomValue(_level), _instant ? 0f : 0.5f));
	}

	IEnumerator Zooming(float _target, float _duration)
	{
		float start = zoom;
		for (float time = 0f; time < _duration; time += Time.deltaTime)
		{
			SetZoom(Mathf.Lerp(start, _target, time / _duration));
			yield return null;
		}
		SetZoom(_target);
	}

	private void SetZoom(float _zoom)
	{
		zoom = _zoom;
		Camera.orthographicSize = Mathf.Lerp(nearSize, farSize, zoom);
	}

	/// <summary>
	/// Offset that brings the middle of the object's height, not its foot, to the middle of the screen.
	/// </summary>
	public Vector3 PointHeightOffset(MapObject _mapObject)
	{
		return _mapObject != null ? Vector3.up * (_mapObject.MapSize.y * 0.5f) : Vector3.zero;
	}

	public void Show(Vector3 _point)
	{
		Show(_point, ShowDurationDefault);
	}

	/// <summary>
	/// Brings the point to the middle of the screen in _duration seconds, then raises OnCameraReach.
	/// </summary>
	public void Show(Vector3 _point, float _duration)
	{
		StopFollow();
		if (moving != null)
			StopCoroutine(moving);
		moving = StartCoroutine(Showing(transform.position + _point - PointCamera(), _duration));
	}

	IEnumerator Showing(Vector3 _end, float _duration)
	{
		yield return MoveTo(_end, _duration);
		OnCameraReach.Execute();
	}

	/// <summary>
	/// Brings the point to the middle of the screen at once.
	/// </summary>
	public void ShowInstant(Vector3 _point)
	{
		MoveTo(transform.position + _point - PointCamera());
	}

	/// <summary>
	/// Puts the camera itself at the position.
	/// </summary>
	public void MoveTo(Vector3 _position)
	{
		transform.position = _position;
	}

	/// <summary>
	/// Keeps the middle of the targets in the middle of the screen until StopFollow or Show.
	/// </summary>
	public void Follow(params Transform[] _targets)
	{
		followed = _targets;
	}

	public void StopFollow()
	{
		followed = null;
	}

	void LateUpdate()
	{
		if (followed == null || followed.Length == 0)
			return;
		Vector3 point = Vector3.zero;
		foreach (Transform target in followed)
		{
			point += target.position;
		}
		ShowInstant(point / followed.Length);
	}

	/// <summary>
	/// A click: reported to OnClick, then, when it may be used, given as a tap to the first IClickable on the
	/// object under the pointer or its parents (a box, a bubble, a map object), as the event system would.
	/// </summary>
	public void OnPointerClick(PointerEventData _eventData)
	{
		GameObject pressed = _eventData.pointerPressRaycast.gameObject;
		bool allowed = IsAllowed(pressed);
		OnClick.Execute(pressed != null ? pressed.transform : null, allowed);
		if (allowed)
			ExecuteEvents.ExecuteHierarchy<IClickable>(pressed, _eventData, (_handler, _data) => _handler.OnTap());
	}
}
