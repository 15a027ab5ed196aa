using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

/// <summary>
/// Очередь работ фабрики: клетка (TaskItem) на каждое место очереди, с продуктом работы или пустая,
/// и клетки мест, что можно купить, с их ценой.
/// </summary>
public class TaskPanel : MonoBehaviour
{
	[SerializeField]
	private GUIList slots;

	private ComponentJobQueueData jobs;

	public void Init(ComponentJobQueueData _jobs)
	{
		jobs = _jobs;
		Refresh();
	}

	public void Refresh()
	{
		List<EntityJob> queue = jobs.GetJobs();
		slots.Clear();
		for (int i = 0; i <= jobs.GetQueueSlots(); i++)
			slots.GetItem<TaskItem>().Init(i < queue.Count ? queue[i].AsItem.icon : null);
		// The slots still to buy, each at its own price; a tap buys the next one.
		int bought = jobs.GetQueueSlots() - jobs.Settings.queueSlotsBasic;
		for (int i = 1; i <= jobs.Settings.queueSlotsMax - jobs.GetQueueSlots(); i++)
			slots.GetItem<TaskItem>().Init(BuySlot, jobs.GetSlotPrice(bought + i));
	}

	private void BuySlot()
	{
		if (jobs.BuySlot())
			Refresh();
	}

	public void Open()
	{
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
