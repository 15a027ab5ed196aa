using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Магазин сущностей: открывается на категории и, если задано, на одной сущности из неё.
/// </summary>
public class ShopWindow : WindowBase
{
	public EntityCategory Category { get; private set; }

	/// <summary>
	/// The entity the shop was opened on; null when it shows a whole category.
	/// </summary>
	public EntityData Selected { get; private set; }

	/// <summary>
	/// A cell for each entry (its icon and price), which buys it when tapped.
	/// </summary>
	[SerializeField]
	private GUIList cells;

	/// <summary>
	/// What the shop shows: the entities of its category (of all, for None) that are sold in the shop (have a shop pack).
	/// </summary>
	public List<DatabaseEntry> Entries
	{
		get { return EntityDatabase.instance.entries.FindAll(e => ((EntityData)e).shopPacks.Count > 0 && (Category == EntityCategory.None || ((EntityData)e).Category == Category)); }
	}

	/// <summary>
	/// Buys the entity by the rules of EntityData.CanBuy: the price is taken, and the construction is placed in the
	/// middle of the screen and confirmed. A price that is short goes to Payment, as the item cells do.
	/// </summary>
	public void Buy(EntityData _entity)
	{
		Item price = _entity.Price();
		EntityData.CanBuyResult result = _entity.Buyable();
		if (result == EntityData.CanBuyResult.FailPrice)
		{
			if (price.Category <= ItemCategory.Spell)
				Payment.ShowBank(price.id, StatisticTag.PURCHASE);
			else
				Payment.PurchaseShortage(price, StatisticTag.PURCHASE, () => Buy(_entity), null, gameObject, false);
			return;
		}
		if (result != EntityData.CanBuyResult.Ok) return;
		Player.Current.Items.RemoveItem(price.id, price.Count, gameObject, StatisticTag.PURCHASE);
		Close();
		EntityBuilder.CreateStatic(_entity, GameCamera.PointCamera(), true);
	}

	private void Fill()
	{
		cells.Clear();
		foreach (EntityData entity in Entries)
		{
			ItemPrefab cell = cells.GetItem<ItemPrefab>();
			cell.Init(entity.icon, entity, ((int)entity.Price().Count).ToString());
			Button button = cell.GetComponent<Button>();
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() => Buy(entity));
		}
	}

	public static void Show()
	{
		Show(EntityCategory.None, null);
	}

	public static void Show(EntityCategory _category)
	{
		Show(_category, null);
	}

	public static void Show(EntityData _entity)
	{
		Show(_entity != null ? _entity.Category : EntityCategory.None, _entity);
	}

	private static void Show(EntityCategory _category, EntityData _entity)
	{
		ShopWindow window = GetElement<ShopWindow>();
		if (window == null) return;
		window.Category = _category;
		window.Selected = _entity;
		window.Open();
		window.Fill();
	}
}
