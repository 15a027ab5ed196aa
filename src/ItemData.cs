using System;
using System.Collections.Generic;
using Mimenia.SDK.Items;
using UnityEngine;

/// <summary>
/// Запись каталога предметов: валюта, опыт или товар.
/// </summary>
[Serializable]
public partial class ItemData : DatabaseEntry
{
	public ItemCategory Category;

	[Tooltip("Базовая цена в мягкой валюте")]
	public int BasicPrice;

	[Tooltip("Битовая маска тегов, по индексам в ItemDatabase.Tags")]
	public int TagMask;

	[Tooltip("Уровень игрока, с которого предмет доступен")]
	public int Level = 1;

	[Tooltip("Предмет не занимает места на складе")]
	public bool Weightless;

	public override EntryTypes Type
	{
		get { return EntryTypes.Item; }
	}

	public override List<ScriptableObject> ComponentList()
	{
		// The components come from the settings of the item's category; none when the category has no settings.
		ItemDatabase.CategorySettings settings = ItemDatabase.instance.categorySettings.Find(s => s.category == Category);
		return settings != null ? settings.Components : null;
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
		Category = (ItemCategory)_categoryID;
	}
}
