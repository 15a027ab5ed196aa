/*
 * Sets Speed on the Unit of each entity target's view object and of each UI target, then completes
 * at once.
 */
using Mimenia.SDK.Tutorial;
using UnityEngine;
using Mimenia.SDK.Entities;

public class TutorialActionUnitSpeed : TutorialAction
{
	public const string Name = "Misc/UnitSetSpeed";

	public float Speed = 1;

	protected override void Begin()
	{
		for (int i = 0; i < Owner.Targets.Count; i++)
		{
			var e = Owner.Targets[i];
			Apply(e.ViewGameObject);
		}

		for (int i = 0; i < Owner.UITargets.Count; i++)
		{
			var e = Owner.UITargets[i];
			Apply(e);
		}

		Complete();
	}

	void Apply(GameObject _object)
	{
		// Null objects and objects without a Unit are skipped.
		var unit = _object != null ? _object.GetComponent<Unit>() : null;
		if (unit == null)
			return;

		unit.Speed = Speed;
	}
}
