using System;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

/// <summary>
/// Оплата кристаллами: докупка недостающих предметов и переход в банк.
/// </summary>
public static class Payment
{
	/// <summary>
	/// Opens the bank, where _itemId (a currency) is bought.
	/// </summary>
	public static void ShowBank(int _itemId, StatisticTag _tag)
	{
		Statistics.SetEvent("bank_open", _itemId + ":" + _tag);
		GUIManager.Instance.OpenWindow<UIBank>();
	}

	/// <summary>
	/// Buys for gems (GamePricing.ItemPrice) what the player lacks of _item and runs _onBuy; with
	/// nothing lacking, _onBuy runs at once. Too few gems open the bank and run _onCancel. _ask first
	/// asks with UIConfirmAction; refusing runs _onCancel.
	/// </summary>
	public static void PurchaseShortage(Item _item, StatisticTag _tag, Action _onBuy, Action _onCancel, GameObject _object, bool _ask)
	{
		var items = Player.Current.Items;
		int lacking = (int)_item.Count - items.ItemCount(_item.id);
		if (lacking <= 0)
		{
			_onBuy.Execute();
			return;
		}
		var shortage = new Item(_item.id, lacking);
		Action pay = () =>
		{
			if (!items.RemoveItem(ItemDatabase.instance.bankCurrencyId, GamePricing.ItemPrice(shortage), _object, _tag))
			{
				ShowBank(ItemDatabase.instance.bankCurrencyId, _tag);
				_onCancel.Execute();
				return;
			}
			items.AddItem(shortage.id, lacking, _object, _tag);
			_onBuy.Execute();
		};
		if (!_ask)
		{
			pay();
			return;
		}
		UIConfirmAction.Instance.Init(() => pay(), () => _onCancel.Execute(), "BuyShortage");
		UIConfirmAction.Instance.Open(false);
	}
}
