/*
 * Shows a countdown bar for one quest. Init stores the quest, takes the board's RejectTime as the
 * full span, and starts a coroutine that recomputes the seconds left until questInfo.time once a
 * second, refreshing the label, the slider and the speed-up price.
 */
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIQuestProgressBar : MonoBehaviour
{
	[SerializeField] private Text     timeText;
	[SerializeField] private Text     priceText;
	[SerializeField] private Slider   slider;
	[SerializeField] private Button   speedUpButton;

	private          QuestInfo questInfo;
	private          float     max;
	private          long      delta;
	private          Coroutine progressRoutine;

	private EntityBoard questManager => UIOrdersInterface.questManager;
		
	public void Init(QuestInfo questInfo, int index)
	{
		this.questInfo = questInfo;
		max = questManager.RejectTime;
		SetProgress(questInfo.time);
		
		// Clearing the listeners first keeps repeated Init calls from stacking SpeedUp handlers.
		speedUpButton.onClick.RemoveAllListeners();
		speedUpButton.onClick.AddListener(SpeedUp);
		// Stopping the old coroutine keeps two update loops from driving one bar.
		if (progressRoutine != null)
			StopCoroutine(progressRoutine);
		progressRoutine = StartCoroutine(UpdateProgress());
	}

	private void SpeedUp()
	{
		questManager.SpeedUp(questInfo);
	}
	
	private void SetProgress(long _seconds)
	{
		delta = _seconds - Clocks.time;
		timeText.text = Clocks.SecToTime(delta);
		// With max 600 and delta 150, the fill is 0.75, so it grows as the deadline nears.
		slider.Value = (max - delta) / max;
		
		if(questInfo != null)
			priceText.text = GamePricing.SpeedUpPrice((int)(questInfo.time - Clocks.time), QuestType.Animal).ToString();
	}

	IEnumerator UpdateProgress()
	{
		// The loop ends once delta reaches zero or less.
		while (delta > 0)
		{
			yield return new WaitForSeconds(1);
			SetProgress(questInfo.time);
		}
	}

	public void SetActive(bool v)
	{
		gameObject.SetActive(v);
	}
}
