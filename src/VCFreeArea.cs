using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Road;
using Mimenia.SDK.Tutorial;

#pragma warning disable 649

/// <summary>
/// Область, внутри которой все сущности игрока эвакуируются в хранилище,
/// а точки путей удаляются.
/// </summary>
[ExecuteInEditMode]
public class VCFreeArea : VCReactor
{
	public BoxCollider Collider;
	public List<Vector3> RoadsToIgnore = new List<Vector3>();
	public List<Vector3> PathToIgnore = new List<Vector3>();
	public ushort[] EntitiesToIgnore;

	[Tooltip("Запускать сценку если какая-то сущность была перенесена на склад")]
	public Tutorial LaunchOnTrigger;

	protected override void OnVersionChanged(Player _player)
	{
		bool entityTransfered = false;
		// The list is copied because storing or destroying entities changes the player's
		// collection.
		List<EntityBase> allPlayerEntities = _player.Entities.GetEntities().ToList();
		foreach (EntityBase entity in allPlayerEntities)
		{
			// На случай если для конкретных сущностей нужно сделать это исключение
			if(EntitiesToIgnore.Contains(entity.ID))
				continue;
			
			if (!IsInside(entity.ViewObjectPosition))
				continue;

			switch (entity.EntityData.Category)
			{
				case EntityCategory.Clicker:
				case EntityCategory.Garbage:
					// Clickers and garbage are destroyed rather than moved into storage.
					entity.Destroy(false, true);
					break;
				default:
					_player.Entities.AddEntityInStorage(entity, true);
					entityTransfered = true;
					break;
			}
		}

		List<RoadPoint> points = new List<RoadPoint>();

		// Удаляем все пути
		foreach (RoadPoint point in Path.Instance.Points.Values)
		{
			if (IsInside(point, PathToIgnore))
				points.Add(point);
		}

		// Points are collected first and deleted afterwards, so the collection is not changed
		// while it is being enumerated.
		Path.Instance.Delete(points, true);

		points.Clear();

		// Удаляем все дороги
		foreach (RoadPoint point in TheRoad.Instance.Points.Values)
		{
			if (IsInside(point, RoadsToIgnore))
				points.Add(point);
		}

		TheRoad.Instance.Delete(points);

		// The tutorial starts only for the current player, and only if something was moved to
		// storage.
		if (entityTransfered && LaunchOnTrigger != null && _player.IsCurrent())
		{
			LaunchOnTrigger.Begin();
		}
	}

	/// <summary>
	/// Пренадлежит ли позиция `_position` области видимости
	/// </summary>
	private bool IsInside(Vector3 _position)
	{
		// Uses the collider's center and size offset by the transform position only; rotation and
		// scale are ignored.
		return Collider != null 
		       && _position.IsInside(new Bounds(transform.position + Collider.center, Collider.size));
	}

	/// <summary>
	/// Пренадлежит ли точка области видимости, с учетом списка исключений
	/// </summary>
	private bool IsInside(RoadPoint _point, List<Vector3> _ignoreList)
	{
		Vector3 pos = _point.PointToWorld3D;
		
		foreach (Vector3 ignore in _ignoreList)
		{
			// A squared distance of 0.2 means ignore points match within about 0.45 units.
			if ((pos - ignore).sqrMagnitude <= 0.2f)
				return false;
		}

		return IsInside(pos);
	}

	protected override void Reset()
	{
		base.Reset();
		
		// Adds a trigger box if the object has none in its children.
		Collider = GetComponentInChildren<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>();
		Collider.isTrigger = true;
	}
}
