/*
 * Keeps the on-screen bar of active quest buttons in step with the current player's quests.
 * Opening a non-secondary window hides the bar, and closing the last open one shows it again.
 * Quest begin, stage, pending and completion events rebuild it through Reset. Reset gathers the
 * current orders of every quest list and keeps those it should show. It marks an order as new when
 * its quest is in _newtList, which holds quests begun as new until a button removes them.
 */
using UnityEngine;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;

/// <summary>
/// Class used for the management of the list of active quests.
/// </summary>
public class UIActiveQuest : MonoBehaviour
{

	/// <summary>
	/// Set in Awake. The static ResetList and the buttons reach the bar through it, so the last bar
	/// to awaken receives them.
	/// </summary>
	public static UIActiveQuest instance;

	[SerializeField]
	private GUIList questGuiList;
	
	void Awake()
	{
		instance = this;

		Player.OnBeforeLoad += PlayerOnOnBeforeLoad;
		Player.OnAfterLoaded += Player_OnAfterLoaded;
		Player.OnActiveChanged += PlayerOnOnAfterLoaded;

		GUIManager.OnWindowOpened += GUIManager_OnWindowOpened;
		GUIManager.OnWindowClosed += GUIManager_OnWindowClosed;

		CBQuestManager.OnQuestPending += CBQuestManager_OnQuestPending;
		CBQuestManager.OnQuestBegin += CbQuestManagerOnOnQuestBegin;
		CBQuestManager.OnQuestComplete += CBQuestManager_OnQuestComplete;
		CBQuestManager.OnQuestStage += CBQuestManager_OnQuestStage;
	}

	// The handlers of a destroyed bar must not stay on the static events.
	void OnDestroy()
	{
		Player.OnBeforeLoad -= PlayerOnOnBeforeLoad;
		Player.OnAfterLoaded -= Player_OnAfterLoaded;
		Player.OnActiveChanged -= PlayerOnOnAfterLoaded;
		GUIManager.OnWindowOpened -= GUIManager_OnWindowOpened;
		GUIManager.OnWindowClosed -= GUIManager_OnWindowClosed;
		CBQuestManager.OnQuestPending -= CBQuestManager_OnQuestPending;
		CBQuestManager.OnQuestBegin -= CbQuestManagerOnOnQuestBegin;
		CBQuestManager.OnQuestComplete -= CBQuestManager_OnQuestComplete;
		CBQuestManager.OnQuestStage -= CBQuestManager_OnQuestStage;
	}

	private void PlayerOnOnBeforeLoad(Player _player, bool _b)
	{
		// New marks belong to one player, so they are dropped before another player loads.
		_newtList.Clear ();
	}


	private void GUIManager_OnWindowClosed (WindowBase obj = null)
	{
		if (GUIManager.Instance.AnyWindowsOpened (true, true, true))
			return;

		if (Player.Active.IsCurrent ())
		{
			questGuiList.gameObject.SetActive (true);
			// Buttons left in a hide animation are cleared here so that they do not keep blocking
			// Reset.
			foreach (var entry in questGuiList.entries) 
			{
				if((entry as UiActiveQuestButton)!= null)
					(entry as UiActiveQuestButton).isPlayAnim = false;
			}
		}
		
	}

	private void GUIManager_OnWindowOpened (WindowBase obj = null)
	{
		// Secondary windows leave the bar visible. A null window, as passed from
		// PlayerOnOnAfterLoaded, always hides it.
		if(obj != null && (obj.Settings & WindowBase.WindowSettings.Secondary) != 0)
			return;

		questGuiList.gameObject.SetActive (false);
	}

	private void PlayerOnOnAfterLoaded(Player player)
	{
		if (player.IsCurrent())
		{
			GUIManager_OnWindowClosed();
		}
		else
		{
			GUIManager_OnWindowOpened();
		}
	}

	void Player_OnAfterLoaded (Player arg1, bool arg2)
	{
		if (arg1.IsCurrent ())
		{
			_newtList.Clear ();
			Reset ();
		}
		else
		{
			questGuiList.gameObject.SetActive (false);
		}
	}

	void CBQuestManager_OnQuestStage (QuestActionsOrder questActionsOrder, QuestActions arg2)
	{
		Reset();
	}

	void CBQuestManager_OnQuestComplete (QuestActionsOrder questActionsOrder)
	{
		if (questActionsOrder != null)
		{
			foreach (var anim in questGuiList.entries)
			{
				// If the finished order has a button, that button starts its hide animation and
				// the rebuild is left to it. Otherwise the list is rebuilt now.
				if((anim as UiActiveQuestButton) != null && (anim as UiActiveQuestButton).QuestActionsOrder != null && (anim as UiActiveQuestButton).QuestActionsOrder.Equals(questActionsOrder))
				{
					(anim as UiActiveQuestButton).HideAnim();
					return;
				}
			}
		}


		Reset(questActionsOrder);
	}

	void CBQuestManager_OnQuestPending (QuestData obj)
	{
		Reset(obj.Order);
	}
	
	void CbQuestManagerOnOnQuestBegin (QuestActionsOrder questActionsOrder, bool _isNew)
	{
		if (_isNew)
		{
			_newtList.AddOnce (questActionsOrder.OwnerQuest);
		}

		// Quest starts in the first five seconds after a level load only record new marks and skip
		// the rebuild; the load handler builds the list.
		if (Time.timeSinceLevelLoad < 5)
			return;
		Reset();

	}


	private void Reset (QuestActionsOrder current = null)
	{
		foreach (var anim in questGuiList.entries)
		{
			// While any button is animating, the rebuild is skipped; the button calls ResetList
			// when its animation ends.
			if((anim as UiActiveQuestButton).isPlayAnim)
			{
				return;
			}
		}
		questGuiList.Clear ();
		
		List<QuestActionsOrder> orders = new List<QuestActionsOrder> ();
		var lists = Player.Current.Quests.AllQuests;
		foreach (var list in lists)
		{
			orders.AddRange (list.GetCurrents ());
		}
		int index = 0;
		foreach (var order in orders)
		{
			if(order.Active == null)
				continue;
			var _show = false;

			var frame = order.Active.WindowStatus;
			// ForcedHidden and ForcedVisible override everything else; any other status shows the
			// order only during a conditional stage.
			switch (frame)
			{
				case QuestActions.QuestWindowStatus.ForcedHidden:
					_show = false;
					break;
				case QuestActions.QuestWindowStatus.ForcedVisible:
					_show = true;
					break;
				default:
					_show = order.Active.IsConditionalStage;
					break;
			}

			if (_show)
			{
				var isNew = false;
				if (_newtList != null)
				{
					isNew = _newtList.Contains (order.OwnerQuest);
				}
				// index grows only for shown orders, so the slots stay packed: if order A is
				// hidden and order B is shown, B takes slot 0.
				var buttonQ = questGuiList.GetItem<UiActiveQuestButton> (index++, true);
				buttonQ.Init (order, isNew);
			}

		}
		
	}

	List<QuestData> _newtList = new List<QuestData>();
	
	public static void ResetList ()
	{
		instance.Reset ();
	}

	public void RemoveFromNew(QuestData order)
	{
		_newtList.Remove (order);
	}
}
