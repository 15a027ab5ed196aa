/*
 * Waits for the rest of the current loop of the first Animator found on the targets, plus Offset,
 * then completes. With no Animator it completes at once.
 */
using Mimenia.SDK.Tutorial;
using System.Collections;
using UnityEngine;
using Mimenia.SDK.Entities;

public class TutorialActionWaitForAnim : TutorialAction
{
	public const string Name = "Visual/WaitForAnim";

	public float Offset = 0;

	protected override void Begin()
	{
		for (int i = 0; i < Owner.Targets.Count; i++)
		{
			// Entity targets are searched before UI targets, and only the first Animator found is
			// used.
			Animator anim = Owner.Targets[i].GetViewComponentInChildren<Animator>();
			if (anim != null)
			{
				StartCoroutine(WaitForAnim(anim));
				return;
			}
		}

		for (int i = 0; i < Owner.UITargets.Count; i++)
		{
			var target = Owner.UITargets[i];
			Animator anim = target.GetComponentInChildren<Animator>();
			if (anim != null)
			{
				StartCoroutine(WaitForAnim(anim));
				return;
			}
		}

		Complete();
	}

	IEnumerator WaitForAnim(Animator _anim)
	{
		yield return null;	// W8 for at least one frame
		AnimatorStateInfo state = _anim.GetCurrentAnimatorStateInfo(0);
		// Only layer 0 is checked. For example, length 2 and normalizedTime 2.25 give 2 × 0.75 =
		// 1.5 seconds, plus Offset.
		yield return new WaitForSeconds(state.length * (1 - state.normalizedTime % 1) + Offset);
		Complete();
	}
}
