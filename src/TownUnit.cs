using System;
using System.Collections.Generic;
using Mimenia.SDK.Road;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Горожанин или машина: идёт по клеткам дороги (TheRoad) от ближайшей к себе до ближайшей к цели, полосу задают
/// модификаторы пути (RoadPathModifier) на его объекте.
/// </summary>
public class TownUnit : Unit
{
	[Tooltip("Ходить по дороге, а не напрямую")]
	public bool MoveAroundWithNavigator = true;

	/// <summary>
	/// Readies a unit taken from a pool for a new trip.
	/// </summary>
	public void InitManual()
	{
		StopWalking();
		Pause(0f);
	}

	protected override List<Vector3> GetRoute(Vector3[] _points)
	{
		if (!MoveAroundWithNavigator || TheRoad.Instance == null)
			return base.GetRoute(_points);
		var path = new Pathfinding.Path { vectorPath = new List<Vector3>() };
		Vector3 from = transform.position;
		foreach (Vector3 point in _points)
		{
			path.vectorPath.AddRange(RoadRoute(from, point));
			from = point;
		}
		MonoModifier[] modifiers = GetComponents<MonoModifier>();
		Array.Sort(modifiers, (_a, _b) => _a.Order.CompareTo(_b.Order));
		foreach (MonoModifier modifier in modifiers)
		{
			if (path.vectorPath.Count > 1) modifier.Apply(path);
		}
		return path.vectorPath;
	}

	/// <summary>
	/// The middles of the road cells from the one nearest _from to the one nearest _to (the fewest cells), then _to.
	/// </summary>
	static List<Vector3> RoadRoute(Vector3 _from, Vector3 _to)
	{
		TheRoad road = TheRoad.Instance;
		RoadPoint start = TheRoad.GetNearestRoad(_from);
		RoadPoint end = TheRoad.GetNearestRoad(_to);
		var route = new List<Vector3>();
		if (start != null)
		{
			var cameFrom = new Dictionary<RoadPoint, RoadPoint> { { start, null } };
			var queue = new Queue<RoadPoint>();
			queue.Enqueue(start);
			Vector2[] steps = { new Vector2(road.CellWidth, 0f), new Vector2(-road.CellWidth, 0f), new Vector2(0f, road.CellHeight), new Vector2(0f, -road.CellHeight) };
			while (queue.Count > 0 && !cameFrom.ContainsKey(end))
			{
				RoadPoint cell = queue.Dequeue();
				foreach (Vector2 step in steps)
				{
					RoadPoint next;
					if (road.Points.TryGetValue(cell.Point + step, out next) && !cameFrom.ContainsKey(next))
					{
						cameFrom[next] = cell;
						queue.Enqueue(next);
					}
				}
			}
			for (RoadPoint cell = cameFrom.ContainsKey(end) ? end : null; cell != null; cell = cameFrom[cell])
			{
				route.Insert(0, cell.PointToWorld3D);
			}
		}
		route.Add(_to);
		return route;
	}
}
