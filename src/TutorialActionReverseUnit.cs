/*
 * Applies IsReversed to the Reverted flag of the UnitAppearance on each entity target and each UI
 * target, then completes.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionReverseUnit : TutorialAction {
    public const string Name = "Visual/FaceDirection";

    public bool IsReversed = true;

    protected override void Begin() {
        foreach (var target in Owner.Targets) {
            var appearance = target.GetViewComponent<UnitAppearance>();

            // Targets without a UnitAppearance are skipped silently. Because the value is assigned
            // rather than toggled, false turns units back.
            if (appearance != null) {
                appearance.Reverted = IsReversed;
            }
        }

        foreach (var uiTarget in Owner.UITargets) {
            var appearance = uiTarget.GetComponent<UnitAppearance>();

            if (appearance != null) {
                appearance.Reverted = IsReversed;
            }
        }
        
        Complete();
    }
}
