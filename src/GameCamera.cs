using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Камера карты: смотрит сверху под углом на землю (y = 0), приближается колесом, двигается и таскает
/// объекты карты перетаскиванием. Окна и обучение ограничивают её через Allow/Disallow.
/// </summary>
[RequireComponent(typeof(Camera))]
public partial class GameCamera : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
	/// <summary>
	/// What an owner of Allow still lets the player do.
	/// </summary>
	[Flags]
	public enum Restrictions
	{
		None = 0,
		UI = 1,
		NoHealthFeedback = 2,
		Everything = ~0
	}

	private class Permission
	{
		public Restrictions Allowed;
		public List<EntityBase> Targets;
		public IList<GameObject> UITargets;
	}

	public static GameCamera Instance { get; private set; }

	/// <summary>
	/// A dragged map object was let go.
	/// </summary>
	public static event Action<MapObject> OnDragEnd;

	/// <summary>
	/// A dragged map object stepped onto another cell.
	/// </summary>
	public static event Action<MapObject> OnDragCellProgress;

	private static readonly Dictionary<object, Permission> permissions = new Dictionary<object, Permission>();

	[Tooltip("0 - ближе всего, 1 - дальше всего")]
	[Range(0f, 1f)]
	public float zoom = 0.5f;

	[Tooltip("Множитель размера баблов над объектами")]
	public float BubbleScale = 1f;

	[SerializeField]
	private float nearSize = 4f;

	[SerializeField]
	private float farSize = 12f;

	private MapObject dragged;

	private Coroutine moving;

	public Camera Camera { get; private set; }

	public int TargetFPS
	{
		get { return Application.targetFrameRate; }
		set { Application.targetFrameRate = value; }
	}

	void Awake()
	{
		Instance = this;
		Camera = GetComponent<Camera>();
		Camera.orthographicSize = Mathf.Lerp(nearSize, farSize, zoom);
	}

	/// <summary>
	/// While an owner is registered, the camera stays still and only its targets and UI targets may be used;
	/// a later call of the same owner replaces its permission.
	/// </summary>
	public static void Allow(object _owner, Restrictions _allowed, List<EntityBase> _targets, params IList<GameObject> _uiTargets)
	{
		permissions[_owner] = new Permission { Allowed = _allowed, Targets = _targets, UITargets = _uiTargets };
	}

	public static void Disallow(object _owner)
	{
		permissions.Remove(_owner);
	}

	/// <summary>
	/// True when every owner allows everything, or the object is among some owner's targets.
	/// </summary>
	private static bool IsAllowed(GameObject _object)
	{
		EntityBase entity = _object != null ? _object.GetComponentInParent<EntityBase>() : null;
		foreach (Permission permission in permissions.Values)
		{
			if (permission.Allowed == Restrictions.Everything)
				continue;
			bool target = (entity != null && permission.Targets != null && permission.Targets.Contains(entity))
				|| (_object != null && permission.UITargets != null && permission.UITargets.Contains(_object));
			if (!target)
				return false;
		}
		return true;
	}

	/// <summary>
	/// The point of the ground in the middle of the screen.
	/// </summary>
	public static Vector3 PointCamera()
	{
		Transform camera = Instance.transform;
		return Ground(new Ray(camera.position, camera.forward));
	}

	private static Vector3 Ground(Ray _ray)
	{
		if (_ray.direction.y >= 0f)
			return new Vector3(_ray.origin.x, 0f, _ray.origin.z);
		return _ray.origin - _ray.direction * (_ray.origin.y / _ray.direction.y);
	}

	/// <summary>
	/// Moves the camera over the map object in _duration seconds (at once for 0); _zoomIn brings it closest.
	/// </summary>
	public void Show(MapObject _target, float _duration, bool _zoomIn)
	{
		if (_zoomIn)
		{
			zoom = 0f;
			Camera.orthographicSize = nearSize;
		}
		Vector3 end = transform.position + _target.Transform.position - PointCamera();
		if (moving != null)
			StopCoroutine(moving);
		if (_duration <= 0f)
			transform.position = end;
		else
			moving = StartCoroutine(MoveTo(end, _duration));
	}

	IEnumerator MoveTo(Vector3 _end, float _duration)
	{
		Vector3 start = transform.position;
		for (float time = 0f; time < _duration; time += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(start, _end, Mathf.SmoothStep(0f, 1f, time / _duration));
			yield return null;
		}
		transform.position = _end;
		moving = null;
	}

	/// <summary>
	/// The entity that passes the condition (any, without one) nearest to the middle of the screen; null when none does.
	/// </summary>
	public T FindNearest<T>(IEnumerable<T> _entities, Func<T, bool> _condition = null) where T : EntityBase
	{
		Vector3 center = PointCamera();
		T nearest = null;
		foreach (T entity in _entities)
		{
			if (entity == null || (_condition != null && !_condition(entity)))
				continue;
			if (nearest == null || (entity.ViewObjectPosition - center).sqrMagnitude < (nearest.ViewObjectPosition - center).sqrMagnitude)
				nearest = entity;
		}
		return nearest;
	}

	/// <summary>
	/// Sorts the entities nearest first from the point.
	/// </summary>
	public void SortByDistance<T>(List<T> _entities, Vector3 _point) where T : EntityBase
	{
		_entities.Sort((_a, _b) => (_a.ViewObjectPosition - _point).sqrMagnitude.CompareTo((_b.ViewObjectPosition - _point).sqrMagnitude));
	}

	/// <summary>
	/// A draggable map object under the pointer is dragged cell by cell; else the drag moves the camera.
	/// </summary>
	public void OnBeginDrag(PointerEventData _eventData)
	{
		GameObject pressed = _eventData.pointerPressRaycast.gameObject;
		dragged = pressed != null ? pressed.GetComponentInParent<MapObject>() : null;
		if (dragged != null && (!dragged.IsDynamic || !IsAllowed(dragged.gameObject)))
			dragged = null;
	}

	public void OnDrag(PointerEventData _eventData)
	{
		Vector3 point = Ground(Camera.ScreenPointToRay(_eventData.position));
		if (dragged == null)
		{
			if (!TryObjectDrag() && IsAllowed(null))
				transform.position += Ground(Camera.ScreenPointToRay(_eventData.position - _eventData.delta)) - point;
			return;
		}
		Vector3 cell = new Vector3(Mathf.Round(point.x), dragged.Transform.position.y, Mathf.Round(point.z));
		if (cell == dragged.Transform.position)
			return;
		dragged.Transform.position = cell;
		OnDragCellProgress.Execute(dragged);
	}

	public void OnEndDrag(PointerEventData _eventData)
	{
		MapObject map = dragged;
		dragged = null;
		if (map != null || objectDragged)
			OnDragEnd.Execute(map);
		objectDragged = false;
	}

	/// <summary>
	/// The wheel moves the camera closer or farther.
	/// </summary>
	public void OnScroll(PointerEventData _eventData)
	{
		if (!IsAllowed(null))
			return;
		zoom = Mathf.Clamp01(zoom - _eventData.scrollDelta.y * 0.1f);
		Camera.orthographicSize = Mathf.Lerp(nearSize, farSize, zoom);
	}

	/// <summary>
	/// Moves the camera and its size toward the target camera by the weight (0 - stays, 1 - takes the target's); _rotate turns it toward the target's view too.
	/// </summary>
	public void SyncCamera(Camera _target, float _weight, bool _rotate)
	{
		transform.position = Vector3.Lerp(transform.position, _target.transform.position, _weight);
		Camera.orthographicSize = Mathf.Lerp(Camera.orthographicSize, _target.orthographicSize, _weight);
		if (_rotate)
			transform.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward, _target.transform.forward, _weight));
	}
}
