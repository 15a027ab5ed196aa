/*
 * Keeps only the first entity target by removing from the end down to index 1, so four targets
 * lose indices 3, 2 and 1. It then refreshes camera restrictions.
 */
using Mimenia.SDK;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;

public class TutorialActionDropSecondaryTargets : TutorialAction {
    public const string Name = "Targets/DropSecondary";

    protected override void Begin() {
        for (var i = Owner.Targets.Count - 1; i > 0; --i) {
            Owner.Targets.RemoveAt(i);
        }
        GameCamera.UpdateRestrictions();
        Complete();
    }
}
