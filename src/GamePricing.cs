using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using UnityEngine;

/// <summary>
/// Цены в кристаллах: ускорение таймеров и докупка предметов.
/// </summary>
public static class GamePricing
{
	/// <summary>
	/// Секунд ускорения за один кристалл.
	/// </summary>
	public const int SecondsPerGem = 60;

	/// <summary>
	/// Gems to finish _seconds at once: one a started minute, 0 when the time is up. Orders of every
	/// type cost alike.
	/// </summary>
	public static int SpeedUpPrice(int _seconds, QuestType _type = QuestType.Bonus)
	{
		return _seconds > 0 ? Mathf.CeilToInt(_seconds / (float)SecondsPerGem) : 0;
	}

	/// <summary>
	/// Gems for _item: its coin price (BasicPrice times count) at ItemDatabase.SoftToHard, rounded up,
	/// at least 1.
	/// </summary>
	public static int ItemPrice(Item _item)
	{
		return Mathf.Max(1, Mathf.CeilToInt(_item.Data.BasicPrice * (int)_item.Count * ItemDatabase.instance.SoftToHard));
	}
}
