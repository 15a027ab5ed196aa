/*
 * Empties the owner's entity target list, UI target list, or both as the two flags choose, then
 * has the camera recompute its restrictions and finishes the step at once.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Object = UnityEngine.Object;

public class TutorialActionClearTarget : TutorialAction {
    public const string Name = "Targets/Clear";
    public const string Description = "Сбрасывает список целей.";

    public bool ClearEntities = true, ClearUIs = true;

    protected override void Begin() {
        if (ClearEntities) {
            Owner.Targets.Clear();
        }
        if (ClearUIs) {
            Owner.UITargets.Clear();
        }
        GameCamera.UpdateRestrictions();
        Complete();
    }
}
