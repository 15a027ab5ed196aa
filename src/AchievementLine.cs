using System;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Строка окна достижений: название, "получено/порог" уровня и кнопка ждущей награды.
/// </summary>
public class AchievementLine : PooledScrollPanelItem
{
	/// <summary>
	/// The data of a line: the achievement and what to call once its reward is taken.
	/// </summary>
	public class Info
	{
		public readonly Achievement Achievement;
		public readonly Action OnRewardTaken;

		public Info(Achievement _achievement, Action _onRewardTaken)
		{
			Achievement = _achievement;
			OnRewardTaken = _onRewardTaken;
		}
	}

	[SerializeField]
	private Text title;

	[SerializeField]
	private Text progress;

	[SerializeField]
	private Button rewardButton;

	public Achievement myAchieve
	{
		get { return ((Info)Data).Achievement; }
	}

	void Awake()
	{
		rewardButton.onClick.AddListener(TakeReward);
	}

	public override void OnShow()
	{
		Achievement achievement = myAchieve;
		int goal = achievement.levels[Mathf.Min(achievement.level, achievement.levels.Count - 1)].Count;
		title.text = achievement.name.Localize();
		progress.text = Mathf.Min(achievement.progress, goal) + "/" + goal;
		rewardButton.gameObject.SetActive(achievement.done);
	}

	private void TakeReward()
	{
		AchievementManager.Instance.TakeReward(myAchieve);
		((Info)Data).OnRewardTaken.Execute();
	}
}
