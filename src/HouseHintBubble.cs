/*
 * Shows what a producer building's first recipe yields while the camera is dragged, and refreshes
 * on each drag step. Set subscribes to the two GameCamera drag events only for an entity that has
 * job-queue data, an EntityProducer owner and at least one recipe. The bubble hides as soon as the
 * building stops meeting those conditions. Hide and OnDragEnd both unsubscribe from the two
 * events.
 */
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;
using UnityEngine.UI;

public class HouseHintBubble : Bubble
{
	[SerializeField]
	private Image icon;

	[SerializeField]
	private Text textProfit;

	[SerializeField]
	private Text textBonus;

	private EntityView entityView;

	public void Set(EntityView entityView)
	{
		// Unsubscribing first keeps repeated Set calls from stacking duplicate handlers.
		GameCamera.OnDragEnd -= OnDragEnd;
		GameCamera.OnDragCellProgress -= instance_onDragCellProgress;
		this.entityView = entityView;
		ComponentJobQueueData data = entityView.Entity.GetData<ComponentJobQueueData>();
		if (data == null)
		{
			// Without job-queue data the bubble is left visible and unsubscribed, unlike the
			// producer check below, which hides it.
			return;
		}
		EntityProducer entityProducer = data.Entity as EntityProducer;
		if (entityProducer == null || data.Settings.RecipeList.Count < 1)
		{
			base.gameObject.SetActive(value: false);
			return;
		}
		GameCamera.OnDragEnd += OnDragEnd;
		GameCamera.OnDragCellProgress += instance_onDragCellProgress;
		Mimenia.SDK.ItemCraftData recepy = data.Settings.RecipeList[0];
		// An empty dictionary makes every multiplier default to 1, so the bonus reads +0%.
		SetHouseInfo(new EntityDrop(recepy), new Dictionary<ItemData, float>());
	}

	private void instance_onDragCellProgress(MapObject _map)
	{
		if (entityView == null)
		{
			Hide();
			return;
		}
		ComponentJobQueueData data = entityView.Entity.GetData<ComponentJobQueueData>();
		if (data == null)
		{
			Hide();
			return;
		}
		EntityProducer entityProducer = data.Entity as EntityProducer;
		if (entityProducer == null || data.Settings.RecipeList.Count < 1)
		{
			Hide();
		}
		else
		{
			Mimenia.SDK.ItemCraftData recepy = data.Settings.RecipeList[0];
			SetHouseInfo(new EntityDrop(recepy), new Dictionary<ItemData, float>());
		}
	}

	public void SetHouseInfo(EntityDrop item, Dictionary<ItemData, float> dropCountKoefs)
	{
		int num = item.Count;
		icon.sprite = item.AsItem.icon;
		if (dropCountKoefs != null)
		{
			float orDefault = dropCountKoefs.GetOrDefault(item.AsItem, 1f);
			// The base count is scaled by the item's multiplier and rounded. For example, a count
			// of 4 with a multiplier of 1.5 shows 6, with a bonus of "+50%".
			num = Mathf.RoundToInt((float)num * orDefault);
			textProfit.text = num.ToString();
			textBonus.text = BonusText(orDefault - 1f);
			icon.sprite = item.AsItem.icon;
		}
		else
		{
			textProfit.text = num.ToString();
			textBonus.text = BonusText(0f);
		}
	}

	private void Hide()
	{
		GameCamera.OnDragEnd -= OnDragEnd;
		GameCamera.OnDragCellProgress -= instance_onDragCellProgress;
		base.gameObject.SetActive(value: false);
	}

	private void OnDragEnd(MapObject _map)
	{
		GameCamera.OnDragEnd -= OnDragEnd;
		GameCamera.OnDragCellProgress -= instance_onDragCellProgress;
		// Unity's overloaded null check skips the hide once this bubble has been destroyed or has
		// lost its owner.
		if (this != null && !(Owner == null))
		{
			Bubbles.Hide(Owner, 0f);
		}
	}

	public string BonusText(float bonus)
	{
		return "+" + Mathf.RoundToInt(bonus * 100f) + "%";
	}
}
