using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Объект на карте: принимает касания и знает свою коробку и клетки сетки под собой.
/// </summary>
public class MapObject : MonoBehaviour, IMapObject
{
	[System.NonSerialized]
	public ComponentMapObjectData Data;

	public Transform Transform
	{
		get { return transform; }
	}

	public BoxCollider Collider
	{
		get { return Data != null ? Data.Entity.GetViewComponent<BoxCollider>() : null; }
	}

	public Vector3 MapSize
	{
		get { return Data != null ? Data.MapSize : Vector3.zero; }
	}

	public Vector3 Size
	{
		get { return MapSize; }
	}

	public bool IsClickable
	{
		get { return Data != null && Data.IsClickable; }
	}

	public bool IsDynamic
	{
		get { return Data != null && Data.IsDraggable; }
	}

	/// <summary>
	/// The grid nodes under the object's box; none without a grid.
	/// </summary>
	public List<GraphNode> Nodes
	{
		get
		{
			if (AstarPath.active == null || AstarPath.active.astarData.gridGraph == null) return new List<GraphNode>();
			return AstarPath.active.astarData.gridGraph.GetNodesInArea(new Bounds(transform.position, MapSize));
		}
	}

	public void OnTap()
	{
		if (Data != null) Data.OnObjectSelect();
	}
}
