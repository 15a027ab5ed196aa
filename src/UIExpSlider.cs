/*
 * Keeps the experience slider in step with the player's experience. It is set without animation on
 * enable and animated on each experience change, and OnAnimationEnd is raised AnimationTime
 * seconds after the latest change.
 */
using System;
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.Plugins;
using UnityEngine;

/// <summary>
/// Полоса опыта игрока: на полученный опыт доводит значение за AnimationTime секунд и сообщает об
/// окончании анимации.
/// </summary>
public class UIExpSlider : MonoBehaviour
{
	public const float AnimationTime = 0.5f;

	public static event Action OnAnimationEnd;

	public UIValueSlider Slider;

	private void OnEnable()
	{
		PlayerItems.OnGlobalItemsUpdate += ItemsUpdated;
		Slider.Set((int)Player.Current.Items.Experience.Count, PlayerExperience.maxExp, false);
	}

	private void OnDisable()
	{
		PlayerItems.OnGlobalItemsUpdate -= ItemsUpdated;
	}

	private void ItemsUpdated(int _id, int _count, GameObject _object, StatisticTag _tag)
	{
		if (_id != ItemDatabase.instance.expId)
			return;
		Slider.Set((int)Player.Current.Items.Experience.Count, PlayerExperience.maxExp, true);
		// Restarting the wait means a burst of changes raises OnAnimationEnd once, after the last
		// one.
		StopAllCoroutines();
		StartCoroutine(EndAnimation());
	}

	private IEnumerator EndAnimation()
	{
		yield return new WaitForSeconds(AnimationTime);
		OnAnimationEnd.Execute();
	}
}
