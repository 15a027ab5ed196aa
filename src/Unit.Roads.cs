using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding.RVO;
using UnityEngine;

/// <summary>
/// Walking along points (Move) and round the positions of a path (MoveAround), the pause and the stop event.
/// </summary>
public partial class Unit
{
	/// <summary>
	/// The unit came to the end of Move.
	/// </summary>
	public event Action<Unit> OnStop;

	[Tooltip("Обходить других юнитов (RVO)")]
	public bool UseRVO = true;
	[Tooltip("Вид, создаваемый в appearanceNode, если его нет")]
	public UnitAppearance appearancePrefab;

	private float pauseEnd;

	public bool IsMoving
	{
		get { return walking != null; }
	}

	/// <summary>
	/// The view of the entity the unit walks for; null for a unit of no entity.
	/// </summary>
	public EntityView View
	{
		get { return GetComponentInParent<EntityView>(); }
	}

	protected virtual void Awake()
	{
		RVOController rvo = GetComponent<RVOController>();
		if (rvo != null) rvo.enabled = UseRVO;
	}

	public void SetupAppearance()
	{
		appearance = Instantiate(appearancePrefab, appearanceNode != null ? appearanceNode : transform, false);
	}

	protected virtual float GetSpeed()
	{
		return Speed;
	}

	protected virtual float GetHalfSize()
	{
		return 0.25f;
	}

	/// <summary>
	/// The units this one keeps apart from; none by default.
	/// </summary>
	protected virtual List<Unit> GetOthers()
	{
		return null;
	}

	/// <summary>
	/// Stands for that many seconds, then walks on.
	/// </summary>
	public void Pause(float _seconds)
	{
		pauseEnd = Time.time + _seconds;
	}

	/// <summary>
	/// Walks through the points in turn (by GetRoute), then raises OnStop; false when there are no points.
	/// </summary>
	public bool Move(params Vector3[] _points)
	{
		StopWalking();
		if (_points == null || _points.Length == 0)
			return false;
		walking = StartCoroutine(Walking(GetRoute(_points)));
		return true;
	}

	/// <summary>
	/// The points the unit steps through to reach the given ones: those themselves.
	/// </summary>
	protected virtual List<Vector3> GetRoute(Vector3[] _points)
	{
		return new List<Vector3>(_points);
	}

	IEnumerator Walking(List<Vector3> _route)
	{
		foreach (Vector3 point in _route)
		{
			yield return WalkTo(point);
		}
		walking = null;
		if (appearance != null) appearance.SetMoving(false);
		OnStop.Execute(this);
	}

	/// <summary>
	/// Steps to the point at GetSpeed() units a second facing the way, and stands while paused.
	/// </summary>
	IEnumerator WalkTo(Vector3 _point)
	{
		while (transform.position != _point)
		{
			bool going = Time.time >= pauseEnd;
			if (appearance != null) appearance.SetMoving(going);
			if (going)
			{
				Vector3 way = _point - transform.position;
				float step = GetSpeed() * Time.deltaTime;
				if (appearance != null && Mathf.Abs(way.x) > 0.001f) appearance.Reverted = way.x < 0f;
				transform.position = way.magnitude <= step ? _point : transform.position + way.normalized * step;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Walks from position to position of the path, the given one first (a random one without it): at each it stands
	/// for its Wait time, playing one of its States by its StateChance, until StopWalking.
	/// </summary>
	public void MoveAround(UnitPath _path, UnitPathPosition _position = null)
	{
		StopWalking();
		walking = StartCoroutine(Around(_path, _position != null ? _position : _path.GetRandom()));
	}

	IEnumerator Around(UnitPath _path, UnitPathPosition _position)
	{
		while (true)
		{
			yield return WalkTo(FreePoint(_position));
			if (appearance != null && _position.States.Length > 0 && UnityEngine.Random.Range(0, 100) < _position.StateChance)
				appearance.Play(_position.States.GetRandom());
			yield return new WaitForSeconds(_position.Wait.GetRandom());
			_position = _path.GetRandom();
		}
	}

	/// <summary>
	/// A random point of the position, tried again (up to three times) while it lies on another unit.
	/// </summary>
	Vector3 FreePoint(UnitPathPosition _position)
	{
		List<Unit> others = GetOthers();
		float gap = 2f * GetHalfSize();
		Vector3 point = _position.GetRandomPoint();
		for (int i = 0; i < 3 && others != null && others.Exists(_other => _other != this && (_other.transform.position - point).sqrMagnitude < gap * gap); i++)
		{
			point = _position.GetRandomPoint();
		}
		return point;
	}
}
