/*
 * Completes after Seconds, or after one frame when Seconds is zero or negative. It can optionally
 * empty the owner's targets for the duration and put them back in End.
 */
using Mimenia.SDK.Tutorial;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Entities;

public class TutorialActionWait : TutorialAction
{
	public const string Name = "Misc/Wait";

	public float Seconds = 1;

	public bool TemporaryRemoveTargets = false;
	List<EntityBase> targets;
	List<GameObject> uiTargets;

	protected override string Autoname()
	{
		if (Seconds > 0)
			return base.Autoname() + " for " + Seconds + " seconds";

		return base.Autoname() + " for update"; ;
	}

	protected override void Begin()
	{
		if (TemporaryRemoveTargets)
		{
			// Copies are kept so End can append them again. Any targets added during the wait stay
			// ahead of them.
			targets = new List<EntityBase>(Owner.Targets);
			uiTargets = new List<GameObject>(Owner.UITargets);
			Owner.Targets.Clear();
			Owner.UITargets.Clear();
			GameCamera.UpdateRestrictions();
		}

		StartCoroutine(WaitForTimer());
	}

	protected override void End()
	{
		// Stops the timer if the stage ends before it fires.
		StopAllCoroutines();

		if (TemporaryRemoveTargets)
		{
			Owner.Targets.AddRange(targets);
			Owner.UITargets.AddRange(uiTargets);
			targets = null;
			uiTargets = null;
			GameCamera.UpdateRestrictions();
		}
	}

	IEnumerator WaitForTimer()
	{
		if (Seconds > 0)
			yield return new WaitForSeconds(Seconds);
		else
			yield return null;

		Complete();
	}
}
