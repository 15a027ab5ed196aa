/*
 * Maps each clicker entity type to the world regions where it may act, and falls back to the
 * unlocked zone borders for any clicker without its own settings. Awake builds those regions once
 * from disabled box colliders. It fills an array indexed by entity id with each configured entry's
 * bounds and the grid nodes inside them. It then subscribes to area changes, so the fallback list
 * is rebuilt whenever AreaManager applies areas. The lookup methods return these shared lists
 * directly, so callers should treat them as read-only.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Pathfinding;
using UnityEngine;

public class BuyableClickersManager : MonoBehaviour
{
	[Serializable]
	public class BuyableClickerSettings
	{
		public EntityData Clicker;

		public List<BoxCollider> Areas = new List<BoxCollider>();

		[NonSerialized]
		public List<Bounds> Bounds = new List<Bounds>();

		[NonSerialized]
		public List<GraphNode> Nodes = new List<GraphNode>();
	}

	public static BuyableClickersManager Instance;

	[SerializeField]
	private List<BuyableClickerSettings> clickerSettings = new List<BuyableClickerSettings>();

	private BuyableClickerSettings[] settingsCache;

	private List<Bounds> unlockedAreas = new List<Bounds>();

	private void Awake()
	{
		Instance = this;
		// The array is sized to the highest entity id plus one so that any id up to maxID indexes
		// it directly; ids with no settings stay null.
		settingsCache = new BuyableClickerSettings[EntityDatabase.instance.maxID + 1];
		for (int num = clickerSettings.Count - 1; num >= 0; num--)
		{
			BuyableClickerSettings buyableClickerSettings = clickerSettings[num];
			foreach (BoxCollider area in buyableClickerSettings.Areas)
			{
				area.enabled = false;
				// Each bound is the collider's local center offset by its transform's world
				// position, with the collider's unscaled size, so the rotation and scale of the
				// collider object do not affect it.
				Bounds bounds = new Bounds(area.center + area.transform.position, area.size);
				buyableClickerSettings.Bounds.Add(bounds);
				buyableClickerSettings.Nodes.AddRange(AstarPath.active.astarData.gridGraph.GetNodesInArea(bounds));
			}
			// Entries are walked from last to first, so if two entries name the same clicker, the
			// earlier entry in the list overwrites the later one and wins the slot.
			settingsCache[buyableClickerSettings.Clicker.id] = buyableClickerSettings;
		}
		// Until the first OnAreasApplied event fires, unlockedAreas stays empty, so the fallback
		// returns no areas.
		AreaManager.OnAreasApplied += RecreateColliderCache;
	}

	private void OnDestroy()
	{
		AreaManager.OnAreasApplied -= RecreateColliderCache;
	}

	private void RecreateColliderCache()
	{
		unlockedAreas.Clear();
		foreach (Area item in AreaManager.instance.AreasUnlocked)
		{
			unlockedAreas.Add(item.ZoneBorder);
		}
	}

	public List<GraphNode> GetClickerNodes(EntityData _clicker)
	{
		// A null clicker or an id outside the array yields null rather than throwing.
		BuyableClickerSettings obj = ((!(_clicker != null) || !Extensions.IsInRange(settingsCache, _clicker.id)) ? null : settingsCache[_clicker.id]);
		return (obj != null) ? obj.Nodes : null;
	}

	[NotNull]
	public List<Bounds> GetClickerAreas(EntityData _clicker)
	{
		BuyableClickerSettings buyableClickerSettings = ((!(_clicker != null) || !Extensions.IsInRange(settingsCache, _clicker.id)) ? null : settingsCache[_clicker.id]);
		// The method never returns null, which is why it carries the NotNull attribute: clickers
		// without settings get the shared unlocked-zone list instead.
		return (buyableClickerSettings != null) ? buyableClickerSettings.Bounds : unlockedAreas;
	}

	public Bounds GetClickerArea(EntityData _clicker)
	{
		return GetClickerAreas(_clicker).GetRandom(default(Bounds));
	}

	public Bounds GetNearestArea(Mimenia.SDK.Entities.EntityBase _entity)
	{
		List<Bounds> clickerAreas = GetClickerAreas(_entity.EntityData);
		Vector3 viewObjectPosition = _entity.ViewObjectPosition;
		// An area that already contains the entity wins outright, even when another area's center
		// is closer.
		foreach (Bounds item in clickerAreas)
		{
			if (item.Contains(viewObjectPosition))
			{
				return item;
			}
		}
		Bounds? bounds = null;
		float num = float.MaxValue;
		foreach (Bounds item2 in clickerAreas)
		{
			// Squared distance avoids a square root. For example, centers 3 and 5 units away give
			// 9 and 25, so the first area is picked.
			float sqrMagnitude = (item2.center - viewObjectPosition).sqrMagnitude;
			if (sqrMagnitude < num)
			{
				bounds = item2;
				num = sqrMagnitude;
			}
		}
		// If the list is empty, no area is chosen and a zero-sized Bounds at the origin is
		// returned.
		return bounds.HasValue ? bounds.Value : default(Bounds);
	}
}
