/*
 * Shows how many of a required item the current player holds against the needed count, such as
 * "3/5", and passes taps to a callback. Init stores the item and callback and refreshes the
 * display. It subscribes to the global item-updated event only when the active player is the
 * current one, and the handler refreshes only for a matching item id. OnEnable adds the
 * subscription again and OnDisable removes it.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemProgressBubble : Bubble, IClickable, IEventSystemHandler
{
	public Text CountText;

	public SpriteRenderer ItemImage;

	private Item myItem;

	private Action onTap;

	public void Init(Item _item, Action _onTap)
	{
		myItem = _item;
		onTap = _onTap;
		if (Player.Active.IsCurrent())
		{
			// Removing before adding prevents a duplicate handler when OnEnable has already
			// subscribed.
			PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
			PlayerItems.ItemsUpdatedEventGlobal += PlayerItemsOnItemsUpdatedEventGlobal;
		}
		Refresh();
	}

	private void Refresh()
	{
		ItemImage.sprite = myItem.Data.icon;
		int num = (int)myItem.Count;
		int num2 = Player.Current.Items.ItemCount(myItem.id);
		// Equal counts use the good color: needing 5 with 5 held is good, and 4 held is bad.
		CountText.color = ((num <= num2) ? GUIItem.GoodColor : GUIItem.BadColor);
		CountText.text = num2 + "/" + num;
	}

	private void PlayerItemsOnItemsUpdatedEventGlobal(Player player, int pId, int pCount, StatisticTag pStatisticTag)
	{
		// The static event can reach a destroyed bubble, so the handler removes itself when that
		// happens.
		if (this == null)
		{
			Debug.LogError("Event called from destroyed object...");
			PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
			return;
		}
		if (myItem != null && myItem.id == pId)
		{
			Refresh();
		}
	}

	private void OnEnable()
	{
		if (Player.Active.IsCurrent())
		{
			PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
			PlayerItems.ItemsUpdatedEventGlobal += PlayerItemsOnItemsUpdatedEventGlobal;
		}
	}

	private void OnDisable()
	{
		PlayerItems.ItemsUpdatedEventGlobal -= PlayerItemsOnItemsUpdatedEventGlobal;
	}

	public void OnTap()
	{
		onTap.Execute();
	}
}
