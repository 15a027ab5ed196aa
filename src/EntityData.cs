using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;

/// <summary>
/// Запись базы сущностей: что строится на карте, за сколько и с каким видом.
/// </summary>
[Serializable]
public partial class EntityData : DatabaseEntry
{
	public enum CanBuyResult
	{
		Ok,
		FailLevel,
		FailMaximum,
		FailPrice,
		FailNeedParent,
	}

	/// <summary>
	/// Whether a player may buy the entity, and why not.
	/// </summary>
	public struct CanBuyInfo
	{
		public CanBuyResult Result;

		public static implicit operator CanBuyResult(CanBuyInfo _info)
		{
			return _info.Result;
		}
	}

	/// <summary>
	/// A named value of the entity for the files that read one ("max", "animal", ...).
	/// </summary>
	[Serializable]
	public class Value
	{
		public string Key;
		public string Text;
		public UnityEngine.Object Reference;
	}

	public EntityCategory Category;

	[Tooltip("Класс поведения, например EntityHouse")]
	public string Behaviour = "EntityDefault";

	[Tooltip("Префаб сущности с настроенным поведением; без него объект получает класс Behaviour")]
	public GameObject Prefab;

	[Tooltip("Префаб вида")]
	public GameObject View;

	[Tooltip("Теги того, что производит сущность")]
	public int TagMask;

	public int MinLevel = 1;
	public Item Price = new Item(-1, 0);
	public Item Sell = new Item(-1, 0);
	[Tooltip("Время постройки в секундах")]
	public int BuildTime;
	public List<Item> BuildReward = new List<Item>();
	public List<Value> Values = new List<Value>();

	public override EntryTypes Type
	{
		get { return EntryTypes.Entity; }
	}

	/// <summary>
	/// The class that the entity's object gets; EntityDefault when the name is unknown.
	/// </summary>
	public Type GetBehaviour()
	{
		Type type = typeof(EntityBase).Assembly.GetType(Behaviour) ?? typeof(EntityBase).Assembly.GetType("Mimenia.SDK.Entities." + Behaviour);
		return type != null && typeof(EntityBase).IsAssignableFrom(type) ? type : typeof(EntityDefault);
	}

	public override List<ScriptableObject> ComponentList()
	{
		EntityDatabase.CategorySettings settings = EntityDatabase.instance.GetSettings(Category);
		return settings != null ? settings.Components : null;
	}

	internal IEnumerable<iComponent> Components()
	{
		List<ScriptableObject> list = ComponentList();
		if (list == null) yield break;
		foreach (ScriptableObject component in list)
		{
			if (component is iComponent) yield return (iComponent)component;
		}
	}

	public override string GetCategoryKey()
	{
		return Category.ToString();
	}

	public override byte GetCategoryID()
	{
		return (byte)Category;
	}

	public override void SetCategory(byte _categoryID)
	{
		Category = (EntityCategory)_categoryID;
	}

	/// <summary>
	/// The named value cast to T, or _default when there is none.
	/// </summary>
	public T GetValue<T>(string _key, T _default = default(T))
	{
		Value value = Values.Find(v => v.Key == _key);
		if (value == null) return _default;
		if (value.Reference != null && value.Reference is T) return (T)(object)value.Reference;
		// An entity is named by its id ("animal": "14").
		if (typeof(T) == typeof(EntityData)) return (T)(object)EntityDatabase.instance[value.Text.Cast(-1)];
		return value.Text.Cast(_default);
	}

	public int GetBuildTime(Player _player)
	{
		return BuildTime;
	}

	public List<Item> GetBuildReward(Player _player)
	{
		return BuildReward.ConvertAll(i => new Item(i));
	}

	public Item GetPrice(Player _player)
	{
		return new Item(Price.id, Price.Count);
	}

	public Item SellPrice(Player _player)
	{
		return new Item(Sell.id, Sell.Count);
	}

	public int GetMinLevel()
	{
		return MinLevel;
	}

	/// <summary>
	/// How many of these a player may have (the "max" value, a formula of the player's level L); 0 for no limit.
	/// </summary>
	public int GetMaximum(Player _player)
	{
		return GetMaximum(_player.level);
	}

	public int GetMaximum(int _level)
	{
		return new Expression(GetValue("max", "0")).EvaluateToInt(new Expression.Arg("L", _level));
	}

	/// <summary>
	/// Checks the level, the limit, the parent and the price for a player; with no player only the current
	/// player's parent.
	/// </summary>
	public CanBuyInfo CanBuy(Player _player)
	{
		CanBuyResult result = CanBuyResult.Ok;
		if (_player != null)
		{
			int maximum = GetMaximum(_player);
			if (_player.level < GetMinLevel()) result = CanBuyResult.FailLevel;
			else if (maximum > 0 && _player.Entities.GetEntities(this).Count >= maximum) result = CanBuyResult.FailMaximum;
			else if (NeedsParent(_player)) result = CanBuyResult.FailNeedParent;
			else if (!_player.Items.CanRemoveItem(GetPrice(_player))) result = CanBuyResult.FailPrice;
		}
		else if (NeedsParent(Player.Current)) result = CanBuyResult.FailNeedParent;
		return new CanBuyInfo { Result = result };
	}

	/// <summary>
	/// The entity is put into its parent (an animal into its pen: the first shop pack's Parent), and the player has none.
	/// </summary>
	private bool NeedsParent(Player _player)
	{
		return shopPacks.Count > 0 && shopPacks[0].Parent != null && _player.Entities.GetEntities(shopPacks[0].Parent).Count == 0;
	}
}
