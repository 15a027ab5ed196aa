using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Mimenia.SDK.GUI;

/// <summary>
/// Active quest button.
/// </summary>
public class UiActiveQuestButton : GUIItem
{

	/// <summary>
	/// Quest icon.
	/// </summary>
	[SerializeField]
	private Image image;

	/// <summary>
	/// Quest button.
	/// </summary>
	[SerializeField]
	private Button button;

	/// <summary>
	/// The indicators
	/// </summary>
	[SerializeField]
	private ResourceIndicator indicatorDone;

	[SerializeField]
	private GameObject shineAnimation;

	[SerializeField]
	private ResourceIndicator indicatorUpdate;

	[SerializeField]
	private GameObject indicatorNew;



	private QuestActionsOrder _questActionsOrder;

	/// <value>If true: order are new.</value>
	public bool currentIsNew;
	
	/// <value>If true: doing Animation.</value>
	public bool isPlayAnim;

	public Animation anim;

	/// <summary>
	/// The shown quest order.
	/// </summary>
	public QuestActionsOrder QuestActionsOrder
	{
		get
		{
			return _questActionsOrder;
		}
	}

	/// <summary>
	/// Sets quest on start.
	/// </summary>
	/// <param name="_questActionsOrder">Quest actions order.</param>
	/// <param name="isNew">If set to <c>true</c> the order is new.</param>
	public void Init (QuestActionsOrder _questActionsOrder, bool isNew)
	{
		// Buttons are pooled, so every indicator and flag is reset before showing a new order.
		isPlayAnim = false;
		image.sprite = _questActionsOrder.OwnerQuest.icon;
		this._questActionsOrder = _questActionsOrder;
		HideAllIndicators ();
		currentIsNew = isNew;
		// Done takes priority over New; the shine may still be added for ready progress.
		if (IsComplete ()) {
			ShowDone ();
		}
		else if (currentIsNew)
		{
			ShowNew();
		}
		
		ShowReady (IsReady ());

		button.onClick.RemoveAllListeners ();
		button.onClick.AddListener (() => {
			HideIndicators ();
			// While the hide animation runs, a click on a completed quest skips the animation and
			// rebuilds the list.
			if (_questActionsOrder.IsComplete && isPlayAnim)
			{
				isPlayAnim = false;
				UIActiveQuest.ResetList();
				return;
			}
			QuestsInterface.Show (_questActionsOrder, true);
			});

	}


	public override void Deinit ()
	{
		base.Deinit ();
		CBQuestManager.OnQuestUpdateProgress -= CBQuestManager_OnQuestUpdateProgress;
		CBQuestManager.OnQuestProgressReady -= OnReady;
		_questActionsOrder = null;
	}

	void OnEnable ()
	{
		// Removing before adding keeps one handler even when the button is enabled repeatedly.
		CBQuestManager.OnQuestUpdateProgress -= CBQuestManager_OnQuestUpdateProgress;
		CBQuestManager.OnQuestUpdateProgress += CBQuestManager_OnQuestUpdateProgress;
		CBQuestManager.OnQuestProgressReady -= OnReady;
		CBQuestManager.OnQuestProgressReady += OnReady;

		StartCoroutine (Check());
	}



	void OnDisable ()
	{
		isPlayAnim = false;
	}

	/// <summary>
	/// Hides all indicators.
	/// </summary>
	private void HideAllIndicators ()
	{
		indicatorNew.gameObject.SetActive (false);
		indicatorDone.gameObject.SetActive (false);
		shineAnimation.gameObject.SetActive(false);
		indicatorUpdate.gameObject.SetActive (false);
	}

	private void HideIndicators ()
	{
		currentIsNew = false;
		indicatorUpdate.gameObject.SetActive (false);
		indicatorNew.gameObject.SetActive (false);
		shineAnimation.gameObject.SetActive(false);
		// Clicking clears the new mark in the list too, so a rebuild does not show it again.
		UIActiveQuest.instance.RemoveFromNew (_questActionsOrder.OwnerQuest);
	}

	/// <summary>
	/// Shows done indicator.
	/// </summary>
	private void ShowDone ()
	{

		indicatorNew.gameObject.SetActive(false);
		UIActiveQuest.instance.RemoveFromNew (_questActionsOrder.OwnerQuest);
		indicatorUpdate.gameObject.SetActive (false);
		indicatorDone.gameObject.SetActive(true);
		indicatorDone.FinalPulseAnimation(0.5f);
		shineAnimation.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows update indicator.
	/// </summary>
	private void ShowUpdate ()
	{
		indicatorNew.gameObject.SetActive (false);
		UIActiveQuest.instance.RemoveFromNew (_questActionsOrder.OwnerQuest);
		indicatorUpdate.gameObject.SetActive (true);
		indicatorDone.gameObject.SetActive(false);
		indicatorUpdate.FinalPulseAnimation(0.5f);
	}

	/// <summary>
	/// Shows new indicator.
	/// </summary>
	private void ShowNew ()
	{
		indicatorNew.gameObject.SetActive (true);
		shineAnimation.gameObject.SetActive(true);
	}

	/// <summary>
	/// If progress of some task is ready shows shine.
	/// </summary>
	/// <param name="_isReady"><c>true</c> if some task is ready.</param>
	private void ShowReady (bool _isReady)
	{
		if (_isReady)
		{
			shineAnimation.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Order completed.
	/// </summary>
	/// <returns><c>true</c>, if completed, <c>false</c> otherwise.</returns>
	bool IsComplete ()
	{
		var order = _questActionsOrder;
		
		// An order with no objectives counts as complete.
		foreach (var act in order.Acts)
		{
			var objectives = act.GetObjectives ();
			foreach (var obj in objectives)
			{
				if (!obj.IsComplete)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Order Ready.
	/// </summary>
	/// <returns><c>true</c>, if Ready, <c>false</c> otherwise.</returns>
	bool IsReady ()
	{
		var order = _questActionsOrder;
		
		var isReady = false;
		foreach (var act in order.Acts)
		{
			foreach (var obj in act.AllObjectives)
			{
				if (obj.IsProgressReady) 
				{
					isReady = true;
					// Only leaves the inner loop; the outer loop keeps going, with no change to
					// the result.
					break;
				}
			}
		}

		return isReady;
	}
	
	/// <summary>
	/// Whithin order, the update event.
	/// </summary>
	/// <param name="arg1">Arg1.</param>
	/// <param name="arg2">Arg2.</param>
	private void CBQuestManager_OnQuestUpdateProgress(QuestActions arg1, QuestLogic arg2)
	{
		// Only events for this button's current stage matter.
		if (_questActionsOrder.Active == arg1)
		{
			if (IsComplete ())
			{
				ShowDone ();
				ShowReady(false);
			}
			else
			{
				ShowUpdate ();
			}
		}
	}
	
	/// <summary>
	/// Gets ready.
	/// </summary>
	/// <param name="_questActions">Quest action.</param>
	/// <param name="_questLogic">Quest logic.</param>
	/// <param name="_isReady">If set to <c>true</c> is task ready.</param>
	private void OnReady(QuestActions _questActions, QuestLogic _questLogic, bool _isReady)
	{
		if (_questActionsOrder.Active == _questActions)
		{
			ShowReady(IsReady ());
		}
	}

	public void HideAnim()
	{
		// Skipped when inactive, since the animation would not run or call its end.
		if (!gameObject.activeInHierarchy || isPlayAnim || anim.isPlaying)
			return;
		isPlayAnim = true;
		anim.Play ("HideAnimation");
	}

	public void HideAnimEnd()
	{
		// Puff plays at the button's screen position mapped into the game world.
		ClickerObjectBase.PlayPuff(GameCamera.PointScreen2World(RectTransformUtility.WorldToScreenPoint(GUIManager.Camera, transform.position), null) ,"WhitePuff");
		isPlayAnim = false;
		UIActiveQuest.ResetList();
	}

	IEnumerator Check()
	{
		// Polls each frame until the hide animation starts, then gives it three seconds.
		while (!isPlayAnim && !anim.isPlaying)
		{
			// A finished order is destroyed at once, so a destroyed one counts as complete.
			if ((object)_questActionsOrder != null && (_questActionsOrder == null || _questActionsOrder.IsComplete))
			{
				HideAnim();
			}
			yield return null;
		}
		yield return new WaitForSeconds (3f);
		// Fallback in case the animation end event never fires, so the list is not left stuck.
		if (isPlayAnim)
		{
			isPlayAnim = false;
			UIActiveQuest.ResetList();
		}
	}
}
