/*
 * Opens the storage window and lists each given item in it, replacing whatever an earlier call
 * listed.
 */
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;

/// <summary>
/// Склад: окно с предметами, которые не поместились.
/// </summary>
public class UIStorage : WindowBase
{
	[SerializeField]
	private GUIList items;

	/// <summary>
	/// An empty list still opens the window, showing no items.
	/// </summary>
	public static void Extend(List<Item> _items)
	{
		UIStorage window = GUIManager.Instance.OpenWindow<UIStorage>();
		window.items.Clear();
		foreach (Item item in _items)
			window.items.GetItem<ItemPrefab>().Init(item, false, true);
	}
}
