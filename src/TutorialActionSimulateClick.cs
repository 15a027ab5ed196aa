/*
 * Calls OnObjectSelect on each owner target that has ComponentMapObjectData, then completes at
 * once. UI targets are ignored.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialActionSimulateClick : TutorialAction
{
	public const string Name = "Entities/SimulateClick";

	protected override void Begin()
	{
		for (int i = 0; i < Owner.Targets.Count; i++)
		{
			var target = Owner.Targets[i];
			var data = target.GetData<Mimenia.SDK.Entities.ComponentMapObjectData>();
			if (data != null)
				data.OnObjectSelect();
		}

		Complete();
	}
}
