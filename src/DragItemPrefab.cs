using System;
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Клетка панели, которую тащат на объекты карты: рецепт (id его продукта) или корзина сбора (-1).
/// Пока её тащат, Hovered - объект под пальцем.
/// </summary>
public class DragItemPrefab : ItemPrefab, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public static event Action<int> OnDragStart;

	/// <summary>
	/// The drag ended; true when it was cancelled: dropped on the GUI or on nothing.
	/// </summary>
	public static event Action<int, bool> OnDragEnd;

	public static GameObject Hovered { get; private set; }

	public int ItemId { get; private set; }

	/// <summary>
	/// A recipe: its product, or with _showComponent its first ingredient.
	/// </summary>
	public void Init(ItemCraftData _recipe, bool _showComponent)
	{
		ItemId = _recipe.Item.id;
		Init(_showComponent && _recipe.Components.Count > 0 ? _recipe.Components[0] : _recipe.Item, false, true);
	}

	public void InitHarvest(Sprite _icon)
	{
		ItemId = -1;
		Init(_icon, null);
	}

	public void OnBeginDrag(PointerEventData _eventData)
	{
		Hovered = null;
		OnDragStart.Execute(ItemId);
	}

	public void OnDrag(PointerEventData _eventData)
	{
		Hovered = _eventData.pointerEnter;
	}

	public void OnEndDrag(PointerEventData _eventData)
	{
		Hovered = _eventData.pointerEnter;
		OnDragEnd.Execute(ItemId, Hovered == null || Hovered.transform is RectTransform);
		Hovered = null;
	}
}
