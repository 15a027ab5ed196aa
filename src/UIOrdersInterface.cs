using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Окно заказов доски.
/// </summary>
public class UIOrdersInterface : WindowBase
{
	/// <summary>
	/// The order board whose orders the window shows.
	/// </summary>
	public static EntityBoard questManager;

	[SerializeField]
	private GUIList orders;

	[SerializeField]
	private Button closeButton;

	protected override void Awake()
	{
		base.Awake();
		closeButton.onClick.AddListener(Close);
	}

	/// <summary>
	/// Opens with the orders of the board.
	/// </summary>
	public override bool Open(EntityBase _entity)
	{
		questManager = _entity as EntityBoard;
		return questManager != null && Open();
	}

	public override void OnOpen()
	{
		questManager.OnGenerateTasks += Refresh;
		questManager.OnQuestComplete += Refresh;
		questManager.OnQuestRejected += Refresh;
		Refresh();
	}

	public override void OnClose()
	{
		questManager.OnGenerateTasks -= Refresh;
		questManager.OnQuestComplete -= Refresh;
		questManager.OnQuestRejected -= Refresh;
	}

	private void Refresh(EntityBoard _board, QuestInfo _quest)
	{
		Refresh();
	}

	private void Refresh(EntityBoard _board)
	{
		Refresh();
	}

	/// <summary>
	/// A row for each place of the board.
	/// </summary>
	private void Refresh()
	{
		orders.Clear();
		for (int i = 0; i < questManager.Tasks.Count; i++)
		{
			orders.GetItem<UIOrderRow>(i, true).Init(questManager.Tasks[i], i);
		}
	}
}
