using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Список элементов из одного шаблона: элементы создаются по мере надобности и после Clear
/// используются снова.
/// </summary>
public partial class GUIList : MonoBehaviour
{
	[SerializeField]
	private GUIItem prefab;

	private readonly List<GUIItem> items = new List<GUIItem>();
	private int used;

	/// <summary>
	/// Hides every item; later GetItem calls use them again.
	/// </summary>
	public void Clear()
	{
		foreach (var item in items)
		{
			item.gameObject.SetActive(false);
		}
		used = 0;
	}

	public GUIItem GetItem(int _index)
	{
		return GetItem<GUIItem>(_index, true);
	}

	/// <summary>
	/// The item after those in use.
	/// </summary>
	public T GetItem<T>() where T : GUIItem
	{
		return GetItem<T>(used, true);
	}

	/// <summary>
	/// The item at _index, made from the prefab with those before it when missing; _show switches it on.
	/// </summary>
	public T GetItem<T>(int _index, bool _show) where T : GUIItem
	{
		while (items.Count <= _index)
		{
			var item = Instantiate(prefab, transform);
			item.index = items.Count;
			item.gameObject.SetActive(false);
			items.Add(item);
		}
		used = Mathf.Max(used, _index + 1);
		if (_show)
			items[_index].gameObject.SetActive(true);
		return (T)items[_index];
	}
}
