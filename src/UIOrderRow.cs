using System;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A place of the order board in its window: the order's items and reward, handed in or rejected
/// here, or while the place waits, the time till its next order, sped up here.
/// </summary>
public class UIOrderRow : GUIItem
{
	[SerializeField]
	private Text tasks;

	[SerializeField]
	private Text rewards;

	[SerializeField]
	private Button completeButton;

	[SerializeField]
	private Button rejectButton;

	[SerializeField]
	private UIQuestProgressBar progress;

	public void Init(QuestInfo _quest, int _index)
	{
		bool active = _quest.State == QuestState.Active;
		tasks.text = active ? string.Join(", ", Array.ConvertAll(_quest.Tasks.ToItems(), _item => _item.ToString())) : string.Empty;
		// A reward is shown as its item alone: QuestReward.ToString adds its visibility.
		rewards.text = active ? string.Join(", ", Array.ConvertAll(_quest.Rewards.ToItems(), _item => new Item(_item).ToString())) : string.Empty;
		completeButton.gameObject.SetActive(active);
		rejectButton.gameObject.SetActive(active);
		// Rows are reused, so the handlers of an earlier order go first.
		completeButton.onClick.RemoveAllListeners();
		completeButton.onClick.AddListener(() => UIOrdersInterface.questManager.Complete(_quest));
		rejectButton.onClick.RemoveAllListeners();
		rejectButton.onClick.AddListener(() => UIOrdersInterface.questManager.Reject(_quest));
		progress.SetActive(!active);
		if (!active)
			progress.Init(_quest, _index);
	}
}
