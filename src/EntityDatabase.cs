using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;

/// <summary>
/// База сущностей карты, с настройками и компонентами каждой категории.
/// </summary>
public class EntityDatabase : Database
{
	/// <summary>
	/// An entity that is bought back (repaired) for a price before it works.
	/// </summary>
	public interface IUnlockable
	{
		EntityData EntityData { get; }

		bool IsRepaired { get; }

		List<Item> GetPrice();

		event Action<IUnlockable> OnRepaired;
	}

	[Serializable]
	public class CategorySettings
	{
		public EntityCategory category;
		public Sprite Icon;
		public List<ScriptableObject> Components = new List<ScriptableObject>();
	}

	/// <summary>
	/// What a level brings: new entities and recipes, and the player's entities to repair from then on.
	/// </summary>
	public class News
	{
		public List<EntityData> NewEntities = new List<EntityData>();
		public List<IUnlockable> Unlocked = new List<IUnlockable>();
		public List<ItemData> NewReceipes = new List<ItemData>();
		public List<Capacity> IncreasedCapacity = new List<Capacity>();
	}

	public class Capacity
	{
		public EntityData Entity;
		public int Count;
	}

	public List<CategorySettings> categorySettings = new List<CategorySettings>();

	public static EntityDatabase instance
	{
		get { return GetFirstInstance<EntityDatabase>(); }
	}

	public EntityData this[int id]
	{
		get { return (EntityData)base[id]; }
	}

	public CategorySettings GetSettings(EntityCategory _category)
	{
		return categorySettings.Find(s => s.category == _category);
	}

	public List<DatabaseEntry> GetByCategory(EntityCategory _category)
	{
		return GetByCategory((byte)_category);
	}

	public override string GetCategory(byte _index)
	{
		return ((EntityCategory)_index).ToString();
	}

	/// <summary>
	/// The entities and the items whose level is the given one, the entities whose maximum it raises, and the current
	/// player's unrepaired entities of that level.
	/// </summary>
	public static News GetNews(int _level)
	{
		News news = new News();
		foreach (EntityData entity in instance.entries)
		{
			if (entity.MinLevel == _level) news.NewEntities.Add(entity);
			int gain = entity.GetMaximum(_level) - entity.GetMaximum(_level - 1);
			if (entity.MinLevel < _level && gain > 0) news.IncreasedCapacity.Add(new Capacity { Entity = entity, Count = gain });
		}
		foreach (ItemData item in ItemDatabase.instance.entries)
		{
			if (item.Level == _level) news.NewReceipes.Add(item);
		}
		foreach (EntityBase entity in Player.Current.Entities.GetEntities())
		{
			IUnlockable unlockable = entity as IUnlockable;
			if (unlockable != null && !unlockable.IsRepaired && entity.EntityData.MinLevel == _level) news.Unlocked.Add(unlockable);
		}
		return news;
	}
}
