using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
/// Кликеры игрока: группы временных кликеров, которые зоны ClickerArea разбрасывают по карте (temps), и группы
/// кликеров-сущностей на карте (groups). Тап по кликеру платит награду его записи; каждая группа даёт не больше
/// Limit кликеров за период Period, отсчитанный от первого использования. Использования хранятся у игрока.
/// </summary>
public partial class ClickerManager : PlayerStored
{
	public const string NameShort = "clk";
	public const string NameFull = "Clickers";

	/// <summary>
	/// One kind of clicker: its prefab (a ClickerObject) or entity (EntityData), its icon and its reward.
	/// </summary>
	[Serializable]
	public class ClickerObjectInfo
	{
		public UnityEngine.Object Object;
		public Sprite Icon;
		public List<Item> Reward = new List<Item>();
	}

	[Serializable]
	public class ClickerGroup
	{
		public int index;
		[Tooltip("Сколько кликеров группы появляется за период")]
		public int Limit = 10;
		[Tooltip("Секунды от первого использования до возврата использований")]
		public int Period = 3600;
		public List<ClickerObjectInfo> Clickers = new List<ClickerObjectInfo>();

		private int usages;
		private int periodEnd;

		/// <summary>
		/// Clickers that appeared in this period; the first one starts the period, and its end gives them back.
		/// </summary>
		public int Usages
		{
			get
			{
				if (usages > 0 && Clocks.time >= periodEnd) usages = 0;
				return usages;
			}
			set
			{
				if (Usages == 0) periodEnd = Clocks.time + Period;
				usages = value;
			}
		}

		public int AvailableCount
		{
			get { return Limit - Usages; }
		}

		/// <summary>
		/// Clocks time at which the used clickers come back; now when none is used.
		/// </summary>
		public int ReturnTime
		{
			get { return Usages > 0 ? periodEnd : Clocks.time; }
		}

		public JsonObject Serialize()
		{
			return Usages > 0 ? new JsonObject { { "i", index }, { "u", usages }, { "t", periodEnd } } : null;
		}

		public void Deserialize(JsonObject _data)
		{
			usages = JSONHelper.Get(_data, "u", 0);
			periodEnd = JSONHelper.Get(_data, "t", 0);
		}
	}

	/// <summary>
	/// A group of clickers that are spawned from the "clickers" pool.
	/// </summary>
	[Serializable]
	public class PrefabGroup : ClickerGroup
	{
		public int Index
		{
			get { return index; }
		}
	}

	public static ClickerManager Instance { get; private set; }

	/// <summary>
	/// A clicker was tapped: its group, its info and its object; a handler that returns false cancels the click.
	/// </summary>
	public static event Func<ClickerGroup, object, GameObject, bool> OnClicked;

	[Tooltip("Кликер из пула для записей без своего префаба")]
	public ClickerObject DefaultObject;
	public List<PrefabGroup> temps = new List<PrefabGroup>();
	public List<ClickerGroup> groups = new List<ClickerGroup>();

	[SerializeField, HideInInspector]
	private int lastId;

	private void Awake()
	{
		Instance = this;
		Player.OnAfterLoaded += ActivateAreas;
		Clocks.OnTick += ActivateEntities;
	}

	private void OnDestroy()
	{
		Player.OnAfterLoaded -= ActivateAreas;
		Clocks.OnTick -= ActivateEntities;
	}

	public int GetNextId()
	{
		return ++lastId;
	}

	private List<ClickerGroup> AllGroups
	{
		get
		{
			List<ClickerGroup> all = new List<ClickerGroup>(temps);
			all.AddRange(groups);
			return all;
		}
	}

	public T FindGroup<T>(int _index) where T : ClickerGroup
	{
		return AllGroups.Find(g => g.index == _index) as T;
	}

	/// <summary>
	/// A tap of a clicker entity: true when the click was taken, and the entity goes idle.
	/// </summary>
	public bool DoClick(EntityClicker _clicker)
	{
		foreach (ClickerGroup group in groups)
		{
			ClickerObjectInfo info = group.Clickers.Find(c => c.Object == _clicker.EntityData);
			if (info != null)
				return DoClick(group, info, _clicker.gameObject);
		}
		return false;
	}

	/// <summary>
	/// Pays the clicker's reward into the items unless a handler of OnClicked cancels the click.
	/// </summary>
	public bool DoClick(ClickerGroup _group, ClickerObjectInfo _info, GameObject _object)
	{
		if (OnClicked != null)
		{
			foreach (Func<ClickerGroup, object, GameObject, bool> handler in OnClicked.GetInvocationList())
			{
				if (!handler(_group, _info, _object)) return false;
			}
		}
		Player.Items.AddItems(_info.Reward, _object, StatisticTag.Reward, ProcessMethod.NoCheck, DisplayType.Drop);
		return true;
	}

	/// <summary>
	/// After the player's load, the zones of this manager start spawning every group they hold.
	/// </summary>
	private void ActivateAreas(Player _player, bool _isFirstLoad)
	{
		if (_player != Player) return;
		foreach (ClickerArea area in FindObjectsOfType<ClickerArea>())
		{
			if (area.Owner != this) continue;
			area.Clear();
			foreach (ClickerArea.ClickerGroup group in area.Groups)
			{
				area.Activate(group.GroupIndex);
			}
		}
	}

	/// <summary>
	/// Each second an idle clicker entity becomes clickable again while its group has clickers left.
	/// </summary>
	private void ActivateEntities()
	{
		if (!Player.Loaded) return;
		foreach (EntityClicker clicker in Player.Entities.GetEntities<EntityClicker>())
		{
			ClickerGroup group = groups.Find(g => g.Clickers.Exists(c => c.Object == clicker.EntityData));
			if (clicker.IsActive || !clicker.IsAvailable || group == null || group.AvailableCount <= 0) continue;
			group.Usages++;
			clicker.IsActive = true;
		}
	}

	public override JsonObject Serialize()
	{
		JsonArray saved = new JsonArray();
		foreach (ClickerGroup group in AllGroups)
		{
			JsonObject json = group.Serialize();
			if (json != null) saved.Add(json);
		}
		return saved.Count > 0 ? new JsonObject { { "g", saved } } : null;
	}

	public override void Deserialize(JsonObject _data)
	{
		foreach (ClickerGroup group in AllGroups) group.Deserialize(null);
		JsonArray saved = JSONHelper.Get(_data, "g", (JsonArray)null);
		if (saved == null) return;
		foreach (JsonObject json in saved)
		{
			ClickerGroup group = FindGroup<ClickerGroup>(JSONHelper.Get(json, "i", -1));
			if (group != null) group.Deserialize(json);
		}
	}
}
