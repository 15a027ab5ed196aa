using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
/// Транспорт сущности (корабль порта, поезд): уезжает по своему пути от стоянки (Send) и возвращается (Summon),
/// сообщая начало, шаги и конец пути реакторам (IVehicleMoveReactor).
/// </summary>
public class Vehicle : MonoBehaviour, IEntityView
{
	/// <summary>
	/// A trip along points.
	/// </summary>
	public class PathData
	{
		public readonly Vector3[] Points;
		public readonly float Length;

		public PathData(Vector3[] _points)
		{
			Points = _points;
			for (int i = 1; i < _points.Length; i++) Length += Vector3.Distance(_points[i - 1], _points[i]);
		}

		/// <summary>
		/// The point at that share of the length (0 - the start, 1 - the end).
		/// </summary>
		public Vector3 GetAtPos(float _pos)
		{
			float left = Mathf.Clamp01(_pos) * Length;
			for (int i = 1; i < Points.Length; i++)
			{
				float part = Vector3.Distance(Points[i - 1], Points[i]);
				if (left <= part && part > 0f) return Vector3.Lerp(Points[i - 1], Points[i], left / part);
				left -= part;
			}
			return Points[Points.Length - 1];
		}
	}

	/// <summary>
	/// The vehicle is back at its stand.
	/// </summary>
	public event Action OnReturnEvent;

	[Tooltip("Путь от стоянки прочь")]
	public Transform[] Way = new Transform[0];
	public float Speed = 2f;

	[NonSerialized]
	public IVehicleMoveReactor[] Reactors = new IVehicleMoveReactor[0];
	[NonSerialized]
	public List<Collider> Colliders = new List<Collider>();

	public EntityBase Owner { get; private set; }

	/// <summary>
	/// At its stand and free to go.
	/// </summary>
	public bool Available { get; private set; } = true;

	protected virtual void Awake()
	{
		Reactors = GetComponentsInChildren<IVehicleMoveReactor>(true);
		Colliders.AddRange(GetComponentsInChildren<Collider>());
	}

	public virtual void Init(EntityBase _base, EntityData _data)
	{
		Owner = _base;
	}

	protected virtual void OnDestroy()
	{
	}

	/// <summary>
	/// Drives away along Way from a free stand.
	/// </summary>
	public void Send()
	{
		if (Available) StartCoroutine(Drive(true));
	}

	/// <summary>
	/// Drives back to the stand along Way reversed.
	/// </summary>
	public void Summon()
	{
		if (!Available) StartCoroutine(Drive(false));
	}

	IEnumerator Drive(bool _away)
	{
		Available = false;
		Vector3[] points = Array.ConvertAll(Way, _t => _t.position);
		if (!_away) Array.Reverse(points);
		var data = new PathData(points);
		OnPathBegin(data);
		foreach (IVehicleMoveReactor reactor in Reactors) reactor.PathBegin(data);
		for (float pos = 0f; pos < 1f;)
		{
			yield return null;
			pos = data.Length > 0f ? Mathf.Min(1f, pos + Speed * Time.deltaTime / data.Length) : 1f;
			Vector3 previous = transform.position;
			transform.position = data.GetAtPos(pos);
			OnMove(transform, previous, transform.position, transform.rotation);
		}
		foreach (IVehicleMoveReactor reactor in Reactors) reactor.PathDone(data);
		if (_away)
		{
			OnAway();
		}
		else
		{
			Available = true;
			OnReturn();
		}
	}

	protected virtual void OnPathBegin(PathData _data)
	{
	}

	protected virtual void OnMove(Transform _trans, Vector3 _positionPrevious, Vector3 _positionCurrent, Quaternion _nodeRotation)
	{
		foreach (IVehicleMoveReactor reactor in Reactors) reactor.OnMove(_trans, _positionPrevious, _positionCurrent, _nodeRotation);
	}

	protected virtual void OnAway()
	{
	}

	protected virtual void OnReturn()
	{
		OnReturnEvent.Execute();
	}
}
