using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

/// <summary>
/// Предметы игрока: количества, добавление и списание, события об изменениях и эффекты появления
/// предметов, которые можно отложить (EffectDelayBegin / EffectDelayEnd / EffectDelayExecute).
/// </summary>
public partial class PlayerItems : PlayerStored
{
	public new const string NameShort = "itm";
	public new const string NameFull = "Items";

	/// <summary>
	/// The effect of one arrival of items: what came, how many, from which object and how it is shown.
	/// </summary>
	public partial class OnItemUpdateStack
	{
		public int Id;
		public int Count;
		public GameObject Object;
		public DisplayType Type;
		/// <summary>
		/// The player held none of the item before.
		/// </summary>
		public bool IsFirstTime;

		public OnItemUpdateStack(int _id, int _count, GameObject _object, DisplayType _type)
		{
			Id = _id;
			Count = _count;
			Object = _object;
			Type = _type;
		}
	}

	/// <summary>
	/// Effects kept back between EffectDelayBegin and EffectDelayEnd.
	/// </summary>
	public partial class EffectStack
	{
		public List<OnItemUpdateStack> Stack = new List<OnItemUpdateStack>();
	}

	/// <summary>
	/// Item id and the change of its count (negative when removed).
	/// </summary>
	public event Action<int, int, StatisticTag> ItemsUpdatedEvent;
	public static event Action<Player, int, int, StatisticTag> ItemsUpdatedEventGlobal;
	public static event Action<int, int, GameObject, StatisticTag> OnGlobalItemsUpdate;
	/// <summary>
	/// Raised when the effect of an arrival has run: player, id, count, source object, display, first time.
	/// </summary>
	public static event Action<Player, int, int, GameObject, DisplayType, bool> ItemUpdatedEventEndGlobal;

	private readonly Dictionary<int, Item> items = new Dictionary<int, Item>();
	private EffectStack delayed;
	private static bool checkingLevel;

	/// <summary>
	/// The player's experience, as an item (count 0 before any is earned).
	/// </summary>
	public Item Experience
	{
		get { return GetItem(ItemDatabase.instance.expId); }
	}

	private Item GetItem(int _id)
	{
		Item item;
		if (!items.TryGetValue(_id, out item))
		{
			item = new Item(_id, 0);
			items.Add(_id, item);
		}
		return item;
	}

	public int ItemCount(int _id)
	{
		Item item;
		return items.TryGetValue(_id, out item) ? (int)item.Count : 0;
	}

	public bool CanRemoveItem(Item _item)
	{
		return _item == null || ItemCount(_item.id) >= _item.Count;
	}

	/// <summary>
	/// Counts of the same item in the list are added up before they are compared.
	/// </summary>
	public bool CanRemoveItems(IEnumerable<Item> _items)
	{
		Dictionary<int, int> need = new Dictionary<int, int>();
		foreach (Item item in _items)
		{
			if (item != null) need[item.id] = need.GetOrDefault(item.id) + item.Count;
		}
		foreach (KeyValuePair<int, int> pair in need)
		{
			if (ItemCount(pair.Key) < pair.Value) return false;
		}
		return true;
	}

	public void AddItem(int _id, int _count, GameObject _object, StatisticTag _tag, ProcessMethod _method = ProcessMethod.NoCheck, DisplayType _display = DisplayType.Normal)
	{
		Add(_id, _count, _object, _tag, _method, _display);
		Processed(_method);
	}

	public void AddItems(IEnumerable<Item> _items, GameObject _object, StatisticTag _tag, ProcessMethod _method = ProcessMethod.NoCheck, DisplayType _display = DisplayType.Normal)
	{
		foreach (Item item in _items)
		{
			if (item != null) Add(item.id, item.Count, _object, _tag, _method, _display);
		}
		Processed(_method);
	}

	private void Add(int _id, int _count, GameObject _object, StatisticTag _tag, ProcessMethod _method, DisplayType _display)
	{
		Item item = GetItem(_id);
		bool firstTime = item.Count <= 0;
		item.Count += _count;
		if (_method != ProcessMethod.SkipCallback)
		{
			Signal(_id, _count, _object, _tag);
			OnItemUpdateStack effect = new OnItemUpdateStack(_id, _count, _object, _display) { IsFirstTime = firstTime };
			if (delayed != null) delayed.Stack.Add(effect);
			else ExecuteEffect(effect);
		}
		if (_id == ItemDatabase.instance.expId && !checkingLevel)
		{
			// Experience may buy levels; check() adds and removes items itself, so it doesn't run again from inside.
			checkingLevel = true;
			try
			{
				PlayerExperience.check();
			}
			finally
			{
				checkingLevel = false;
			}
		}
	}

	private void Processed(ProcessMethod _method)
	{
		if (_method == ProcessMethod.SignalAndSave) Player.Save(true, false);
	}

	/// <summary>
	/// Removes nothing and returns false when the player holds fewer than asked.
	/// </summary>
	public bool RemoveItem(int _id, int _count, GameObject _object, StatisticTag _tag)
	{
		if (ItemCount(_id) < _count) return false;
		GetItem(_id).Count -= _count;
		Signal(_id, -_count, _object, _tag);
		return true;
	}

	/// <summary>
	/// All or nothing: removes nothing when any item is short.
	/// </summary>
	public bool RemoveItems(IEnumerable<Item> _items, GameObject _object, StatisticTag _tag)
	{
		if (!CanRemoveItems(_items)) return false;
		foreach (Item item in _items)
		{
			if (item != null) RemoveItem(item.id, item.Count, _object, _tag);
		}
		return true;
	}

	private void Signal(int _id, int _change, GameObject _object, StatisticTag _tag)
	{
		if (ItemsUpdatedEvent != null) ItemsUpdatedEvent(_id, _change, _tag);
		if (ItemsUpdatedEventGlobal != null) ItemsUpdatedEventGlobal(Player, _id, _change, _tag);
		if (OnGlobalItemsUpdate != null) OnGlobalItemsUpdate(_id, _change, _object, _tag);
	}

	/// <summary>
	/// From now on the effects of arriving items are kept back instead of run.
	/// </summary>
	public void EffectDelayBegin()
	{
		delayed = new EffectStack();
	}

	/// <summary>
	/// Stops keeping effects back and returns those kept.
	/// </summary>
	public EffectStack EffectDelayEnd()
	{
		EffectStack stack = delayed ?? new EffectStack();
		delayed = null;
		return stack;
	}

	/// <summary>
	/// Runs the kept effects after _delay seconds; at once when _delay is 0 or less.
	/// </summary>
	public void EffectDelayExecute(EffectStack _stack, float _delay = 0f)
	{
		if (_stack == null) return;
		if (_delay > 0f && isActiveAndEnabled)
		{
			StartCoroutine(ExecuteLater(_stack, _delay));
			return;
		}
		foreach (OnItemUpdateStack effect in _stack.Stack.ToArray()) ExecuteEffect(effect);
	}

	private IEnumerator ExecuteLater(EffectStack _stack, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		EffectDelayExecute(_stack, 0f);
	}

	private void ExecuteEffect(OnItemUpdateStack _effect)
	{
		if (ItemUpdatedEventEndGlobal != null) ItemUpdatedEventEndGlobal(Player, _effect.Id, _effect.Count, _effect.Object, _effect.Type, _effect.IsFirstTime);
	}

	public override JsonObject Serialize()
	{
		JsonArray list = new JsonArray();
		foreach (Item item in items.Values)
		{
			if (item.Count != 0) list.Add(item.Serialize());
		}
		return new JsonObject { { "i", list } };
	}

	public override void Deserialize(JsonObject _data)
	{
		items.Clear();
		JsonArray list = JSONHelper.Get(_data, "i", (JsonArray)null);
		if (list == null) return;
		foreach (object saved in list)
		{
			Item item = new Item(saved as JsonObject);
			items[item.id] = item;
		}
	}
}
