using System.Collections.Generic;
using Mimenia.SDK.Items;

/// <summary>
/// Откуда выпадают предметы: кликеры-сущности и их награды.
/// </summary>
public static class ToolsDropper
{
	public class DropInfo
	{
		public EntityData Entity;
		public float Chance;
	}

	public class ItemKeys
	{
		public List<DropInfo> Info = new List<DropInfo>();
	}

	/// <summary>
	/// The entities whose clicks drop the item, each with its chance per click.
	/// </summary>
	public static ItemKeys GetDropperInfo(int _itemId)
	{
		var keys = new ItemKeys();
		foreach (var group in ClickerManager.Instance.groups)
			foreach (var clicker in group.Clickers)
				if (clicker.Object is EntityData && clicker.Reward.Exists(_item => _item.id == _itemId))
					keys.Info.Add(new DropInfo { Entity = (EntityData)clicker.Object, Chance = 1f / group.Clickers.Count });
		return keys;
	}

	/// <summary>
	/// Every item that the clickers of a group give; null for an unknown group.
	/// </summary>
	public static Item[] GetAllDropItems(int _groupIndex)
	{
		var group = ClickerManager.Instance.FindGroup<ClickerManager.ClickerGroup>(_groupIndex);
		if (group == null) return null;
		var items = new List<Item>();
		foreach (var clicker in group.Clickers) items.AddRange(clicker.Reward);
		return items.ToArray();
	}
}
