/*
 * Tutorial step that sets the forced-hidden flag on each of its owner's targets that implement
 * IEntityHidden, skipping all others, and then completes at once.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using System;
using UnityEngine;
[Serializable]
public class TutorialActionEntityDailyToggle : TutorialAction {

	public const string Name = "Behaviour/IEntityHidden_Toggle";

	public bool IsHidden;

	protected override void Begin() {


		foreach(var _entity in Owner.Targets) {

			IEntityHidden entity = _entity as IEntityHidden;
			if (entity == null) continue;
			entity.IsForcedHidden = IsHidden;
		}
		Complete();
	}

}
