using System.Collections.Generic;
using Mimenia.SDK.Items;

public partial class PlayerItems
{
	/// <summary>
	/// What the player lacks of _items, as new items (e.g. need 5, own 2: 3); empty when nothing is
	/// lacking.
	/// </summary>
	public List<Item> NotEnought(IEnumerable<Item> _items)
	{
		var lacking = new List<Item>();
		foreach (Item item in _items)
		{
			int count = (int)item.Count - ItemCount(item.id);
			if (count > 0)
				lacking.Add(new Item(item.id, count));
		}
		return lacking;
	}

	/// <summary>
	/// Adds to _list copies of the _items it does not hold yet (by id); an item held already keeps its count.
	/// </summary>
	public static void AddItemsToListWithoutDuplicates(IEnumerable<Item> _items, List<Item> _list)
	{
		foreach (Item item in _items)
		{
			if (!_list.Exists(_held => _held.id == item.id))
				_list.Add(new Item(item));
		}
	}
}
