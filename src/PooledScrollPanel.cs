using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Длинный список из немногих строк: видны visibleCount элементов подряд, и при прокрутке те же строки
/// (IPooledScrollPanelItem) получают данные других элементов.
/// </summary>
public class PooledScrollPanel : MonoBehaviour
{
	public event Action<IPooledScrollPanelItem> OnItemShow;
	public event Action<IPooledScrollPanelItem> OnItemHide;

	[SerializeField]
	private PooledScrollPanelItem prefab;

	[SerializeField]
	private RectTransform content;

	[SerializeField]
	private Scrollbar scrollbar;

	[SerializeField]
	private int visibleCount = 5;

	private readonly List<IPooledScrollPanelItem> shown = new List<IPooledScrollPanelItem>();
	private readonly Stack<IPooledScrollPanelItem> pool = new Stack<IPooledScrollPanelItem>();
	private IList data = new object[0];
	private int first;

	void Awake()
	{
		scrollbar.onValueChanged.AddListener(Scroll);
	}

	/// <summary>
	/// Shows the elements; _toTop scrolls back to the first.
	/// </summary>
	public void Set(IList _data, bool _toTop)
	{
		data = _data;
		if (_toTop)
			first = 0;
		Refresh();
	}

	/// <summary>
	/// Scrolls just enough for the element to show.
	/// </summary>
	public void ScrollTo(object _data)
	{
		int index = data.IndexOf(_data);
		if (index < 0)
			return;
		first = Mathf.Clamp(first, index - visibleCount + 1, index);
		Refresh();
	}

	private void Scroll(float _value)
	{
		int index = Mathf.RoundToInt(_value * Mathf.Max(0, data.Count - visibleCount));
		if (index == first)
			return;
		first = index;
		Refresh();
	}

	private void Refresh()
	{
		first = Mathf.Clamp(first, 0, Mathf.Max(0, data.Count - visibleCount));
		foreach (IPooledScrollPanelItem item in shown)
		{
			item.OnHide();
			item.gameObject.SetActive(false);
			pool.Push(item);
			OnItemHide.Execute(item);
		}
		shown.Clear();
		for (int i = first; i < data.Count && i < first + visibleCount; i++)
		{
			IPooledScrollPanelItem item = pool.Count > 0 ? pool.Pop() : Instantiate(prefab, content);
			item.Data = data[i];
			item.gameObject.SetActive(true);
			item.transform.SetSiblingIndex(shown.Count);
			item.OnShow();
			shown.Add(item);
			OnItemShow.Execute(item);
		}
	}
}
