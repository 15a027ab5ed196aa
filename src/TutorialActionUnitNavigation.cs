/*
 * Sets MoveAroundWithNavigator to UseNavigator on each TownUnit found on entity target views and
 * on UI target objects, then completes.
 */
using Mimenia.SDK.Tutorial;
using UnityEngine;
using Mimenia.SDK.Entities;

public class TutorialActionUnitNavigation : TutorialAction
{
	public const string Name = "Misc/UnitNavigationMode";

	public bool UseNavigator = true;

	protected override void Begin()
	{
		for (int i = 0; i < Owner.Targets.Count; i++)
		{
			var e = Owner.Targets[i];
			if (e.ViewObject == null)
				continue;

			// GetComponent checks only the object itself, not its children.
			var u = e.ViewObject.GetComponent<TownUnit>();
			if (u != null)
				u.MoveAroundWithNavigator = UseNavigator;
		}


		for (int i = 0; i < Owner.UITargets.Count; i++)
		{
			var e = Owner.UITargets[i];
			var u = e.GetComponent<TownUnit>();
			if (u != null)
				u.MoveAroundWithNavigator = UseNavigator;
		}

		Complete();
	}
}
