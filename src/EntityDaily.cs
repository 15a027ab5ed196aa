using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
/// Ежедневная награда на карте: раз в сутки отдаёт награду очередного дня из BonusList. Сбор на
/// следующий день ведёт к следующей награде, пропущенный день начинает список сначала.
/// </summary>
public class EntityDaily : EntityBase
{
	private const int Day = 24 * 60 * 60;

	public event Action OnBeforeCollected;
	public event Action OnCollected;

	[Tooltip("Награды по дням")]
	public Item[] BonusList = new Item[0];

	protected ComponentMapObjectData map;
	protected ModeSwitcher repairModes;
	protected Animator anim;

	private int collectedDay = -1;
	private int position;

	private static int Today
	{
		get { return Clocks.time / Day; }
	}

	public bool IsUnlocked
	{
		get { return Player.level >= EntityData.GetMinLevel(); }
	}

	public bool IsCollected
	{
		get { return collectedDay == Today; }
	}

	/// <summary>
	/// Today's place in BonusList.
	/// </summary>
	public int BonusPosition
	{
		get
		{
			if (IsCollected) return position;
			return collectedDay == Today - 1 ? (position + 1) % BonusList.Length : 0;
		}
	}

	protected override void Init()
	{
		map = GetData<ComponentMapObjectData>();
	}

	protected override void OnViewEnable()
	{
		repairModes = GetViewComponentInChildren<ModeSwitcher>();
		anim = GetViewComponentInChildren<Animator>();
		Refresh();
	}

	/// <summary>
	/// Gives today's reward once a day.
	/// </summary>
	public void DoCollect()
	{
		if (!IsUnlocked || IsCollected) return;
		OnBeforeCollected.Execute();
		position = BonusPosition;
		collectedDay = Today;
		Item bonus = BonusList[position];
		Player.Items.AddItem(bonus.id, bonus.Count, gameObject, StatisticTag.Reward);
		Refresh();
		OnCollected.Execute();
	}

	/// <summary>
	/// Shows whether a reward waits, and again when the next day comes.
	/// </summary>
	private void Refresh()
	{
		if (IsUnlocked && !IsCollected) ShowReady();
		else ShowCollected();
		Clocks.Subscribe(this, (Today + 1) * Day, Refresh);
	}

	protected virtual void ShowReady()
	{
	}

	protected virtual void ShowCollected()
	{
	}

	public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
	{
		Clocks.Unsubscribe(this);
		base.Destroy(_isClearing, _removeViewObject);
	}

	public override JsonObject Serialize()
	{
		JsonObject json = base.Serialize();
		if (json != null)
		{
			json.Add("cd", collectedDay);
			json.Add("bp", position);
		}
		return json;
	}

	public override void Deserialize(JsonObject _data)
	{
		base.Deserialize(_data);
		collectedDay = JSONHelper.Get(_data, "cd", collectedDay);
		position = JSONHelper.Get(_data, "bp", position);
	}
}
