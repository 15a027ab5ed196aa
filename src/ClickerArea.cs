/*
 * Spawns pooled clicker objects at random points inside bounds picked per prefab group, and keeps
 * its group list across Unity serialization. Activate collects group/clicker pairs for one group
 * index. It then either spawns one pair at once or starts a coroutine that walks the shuffled
 * pairs through TrySpawn until MaxCount objects are live. Live objects sit in a list that
 * Deactivate and Clear shrink. OnBeforeSerialize flattens Groups into Savedata entries and
 * OnAfterDeserialize rebuilds them, and each rebuilt group resolves its PrefabGroup lazily by
 * index through the owning manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Candlelight;
using JetBrains.Annotations;
using UnityEngine;

[ExecuteInEditMode]
public class ClickerArea : MonoBehaviour, ISerializationCallbackReceiver
{
	/// <summary>
	/// Links this area to one manager prefab group by index and describes where that group's
	/// clickers may appear.
	/// </summary>
	public class ClickerGroup
	{
		[SerializeField]
		ClickerArea owner;

		[SerializeField]
		int groupIndex = -1;

		/// <summary>
		/// Holds the resolved group; it is cleared whenever groupIndex changes, so the getter looks
		/// the group up again.
		/// </summary>
		ClickerManager.PrefabGroup cached;
		public Bounds[] Colliders;
		public int DisabledArea;

		public bool SpawnOnVisiblePoint;

		public ClickerGroup(ClickerArea _owner)
		{
			owner = _owner;
			Group = null;
			Colliders = null;
			DisabledArea = -1;
			SpawnOnVisiblePoint = false;
		}

		public ClickerGroup(ClickerArea _owner, int _index, Bounds[] _cldr, int disabedArea, bool _spawnOnVisiblePoint)
		{
			owner = _owner;
			groupIndex = _index;
			Colliders = _cldr;
			DisabledArea = disabedArea;
			SpawnOnVisiblePoint = _spawnOnVisiblePoint;
		}

		public ClickerGroup(ClickerArea _owner, ClickerManager.PrefabGroup _group, Bounds[] _cldr, int disabedArea, bool _spawnOnVisiblePoint)
		{
			owner = _owner;
			Group = _group;
			Colliders = _cldr;
			DisabledArea = disabedArea;
			SpawnOnVisiblePoint = _spawnOnVisiblePoint;
		}

		public ClickerManager.PrefabGroup Group
		{
			get
			{
				// The lookup is repeated on every read while the cached value is still null,
				// including when there is no owner.
				if (cached == null)
					cached = owner != null
						? owner.Owner.FindGroup<ClickerManager.PrefabGroup>(groupIndex)
						: null;

				return cached;
			}
			set
			{
				// A null group maps to index -1; assigning a group with the index already set
				// keeps the cache.
				var index = value != null ? value.Index : -1;
				if (index == groupIndex)
					return;

				groupIndex = index;
				cached = null;
			}
		}

		public int GroupIndex => groupIndex;

		public Bounds GetCollider()
		{
			// Bounds fall back in order: a random explicit collider, then a half-unit box around a
			// visible map point, then the border of a random unlocked area that is neither frozen
			// nor DisabledArea.
			if (Colliders != null && Colliders.Length > 0)
				return Colliders.GetRandom();

			if (SpawnOnVisiblePoint)
			{
				var point = MapSimple.Instance.GetVisiblePoint(null);

				return new Bounds(point, Vector3.one * .5f);
			}

			return AreaManager.instance.AreasUnlocked.FindAll(x =>
				x.Mode != Area.AreaMode.Frozen && x.Index != DisabledArea).GetRandom().ZoneBorder;
		}
	}

	/// <summary>
	/// Flat copy of a ClickerGroup for storage; GotDisabledArea records whether DisabledArea should
	/// be restored.
	/// </summary>
	[Serializable]
	struct Savedata 
	{
		public int GroupIndex;
		public Bounds[] Colliders;
		public int DisabledArea;
		public bool GotDisabledArea;
		public bool SpawnOnVisiblePoint;

		public Savedata(int _groupIndex, Bounds[] _colliders, int area, bool _needVisiblePoint)
		{
			GroupIndex = _groupIndex;
			GotDisabledArea = area > 0;
			Colliders = _colliders;
			DisabledArea = area;
			SpawnOnVisiblePoint = _needVisiblePoint;
		}

		public Savedata(ClickerGroup _group)
		{
			// A null group is saved as index -1 with an empty collider array.
			if (_group == null)
			{
				GroupIndex = -1;
				Colliders = new Bounds[0];
				DisabledArea = -1;
				GotDisabledArea = false;
				SpawnOnVisiblePoint = false;
			}
			else
			{
				GroupIndex = _group.GroupIndex;
				if (_group.Colliders != null)
				{
					Colliders = _group.Colliders;
					DisabledArea = _group.DisabledArea;
					GotDisabledArea = _group.DisabledArea >= 0;
				}
				else
				{
					// Null colliders are saved as an empty array, and its zero length still sends
					// GetCollider to its fallbacks after loading.
					DisabledArea = _group.DisabledArea;
					Colliders = new Bounds[0];
					GotDisabledArea = _group.DisabledArea >= 0;
				}

				SpawnOnVisiblePoint = _group.SpawnOnVisiblePoint;
			}
		}
	}

	class ParsedInfo
	{
		public ClickerGroup Group;
		public ClickerManager.ClickerObjectInfo Info;

		public ParsedInfo(ClickerGroup _group, ClickerManager.ClickerObjectInfo _info)
		{
			Group = _group;
			Info = _info;
		}
	}

	[SerializeField]
	[CanBeNull]
	ClickerManager owner;

	[SerializeField]
	[HideInInspector]
	Savedata[] groupIndexes = new Savedata[0];

	[SerializeField]
	[PropertyBackingField(nameof(Index))]
	int index = -1;

	List<ParsedInfo> info;
	List<ClickerObject> objects;
	Coroutine activationRoutine;

	[Tooltip("Максимальное число сгенерированных кликеров")]
	public int MaxCount = 5;
	[SerializeField]
	public List<ClickerGroup> Groups = new List<ClickerGroup>();

	public ClickerManager Owner => owner;

	public int Index
	{
		get
		{
			// An id is drawn from the manager only on the first read that has an owner;
			// OnBeforeSerialize stores it so it stays fixed afterwards.
			if (index == -1 && owner != null) 
				index = owner.GetNextId();

			return index;
		}
	}

	public int Count => objects != null ? objects.Count : 0;

	public void Activate(int _index, bool _onlyOne = false)
	{
		if (Groups.Count == 0)
			return;

		if (objects == null)
			objects = new List<ClickerObject>(MaxCount);

		if (info == null)
			info = new List<ParsedInfo>(Groups.Count * 4);

		// Pairs for an index are added once; later calls with the same index reuse them.
		if (info.Find(pi => pi.Group.GroupIndex.Equals(_index)) == null)
			foreach (var grp in Groups.FindAll(grp => grp.GroupIndex.Equals(_index)))
			foreach (var i in grp.Group.Clickers)
				info.Add(new ParsedInfo(grp, i));

		var count = objects.Count;

		if (count >= MaxCount)
			return;

		// Spawns one random pair of this index immediately and skips the coroutine.
		if (_onlyOne)
		{
			TrySpawn(info.FindAll(pi => pi.Group.GroupIndex.Equals(_index)).GetRandom());
			return;
		}

		info.Shuffle();

		// Only one routine runs at a time, so a new activation restarts the wait using the freshly
		// shuffled list.
		if (activationRoutine != null)
			StopCoroutine(activationRoutine);
		activationRoutine = StartCoroutine(activeRoutine());
	}

	IEnumerator activeRoutine()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(.5f, 2f));

		// Cycles over the pairs until MaxCount objects are live; a spawn waits 2 to 5 seconds, and
		// a refusal waits only one frame.
		while (true)
		{
			// A copy: Activate may add another group's entries while this waits.
			foreach (var i in info.ToArray())
			{
				if (objects.Count >= MaxCount)
				{
					activationRoutine = null;
					yield break;
				}

				if (TrySpawn(i))
					yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
				else
					yield return null;
			}
		}
	}

	bool TrySpawn(ParsedInfo _info)
	{
		var count = _info.Group.Group.AvailableCount;

		// A group with no available slots refuses before anything is taken from the pool.
		if (count <= 0)
			return false;

		// Uses the entry's own object name when it is a ClickerObject, otherwise the manager's
		// default object.
		var obj = PoolManager.Pools["clickers"].Spawn(_info.Info.Object is ClickerObject ? _info.Info.Object.name : Owner.DefaultObject.name).GetComponent<ClickerObject>();

		var cachedT = obj.transform;
		var cldr = _info.Group.GetCollider();
		cachedT.SetParent(transform);

		// Each clash within one unit of a live object costs a try; after four clashes a fifth
		// point is drawn and kept unchecked.
		sbyte maxTries = 4;
		bool overlapse;

		do
		{
			overlapse = false;

			cachedT.position = cldr.GetRandomPoint(false);

			if (maxTries <= 0)
				break;

			foreach (var o in objects)
			{
				if ((o.transform.position - cachedT.position).sqrMagnitude > 1f)
					continue;

				overlapse = true;
				maxTries--;
				break;
			}
		} while (overlapse);

		obj.Init(_info.Group.Group, _info.Info, this, cldr);

		_info.Group.Group.Usages++;

		objects.Add(obj);

		return true;
	}

	public void Deactivate(ClickerObject _obj)
	{
		objects.Remove(_obj);
	}

	public void Clear()
	{
		if (objects == null)
			return;

		// Walking backwards keeps indices valid if a despawn removes its entry through Deactivate.
		for(int i = objects.Count - 1;i >= 0;i--)
			objects[i].Despawn();

		objects.Clear();
	}

	public void OnBeforeSerialize()
	{
		// Reading Index assigns an id if none exists yet, so the saved id is fixed.
		index = Index;

		groupIndexes = new Savedata[Groups.Count];

		for (var i = 0; i < Groups.Count; i++) 
			groupIndexes[i] = new Savedata(Groups[i]);
	}

	public void OnAfterDeserialize()
	{
		// Without an owner, Groups is left exactly as Unity loaded it.
		if (owner == null)
			return;

		Groups = new List<ClickerGroup>(groupIndexes.Length);

		// A false GotDisabledArea turns the stored area into -1, so no area is excluded.
		foreach(var s in groupIndexes)
			Groups.Add(new ClickerGroup(this, s.GroupIndex, s.Colliders, s.GotDisabledArea ? s.DisabledArea : -1,
				s.SpawnOnVisiblePoint));
	}
}
