/*
 * Removes every entity target that lacks map-object data or is marked not clickable, walking
 * backward so RemoveAt never shifts an unvisited entry, then refreshes camera restrictions.
 */
using Mimenia.SDK;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;

public class TutorialActionDropUnclikable : TutorialAction {
    public const string Name = "Targets/DropUnclickable";

    protected override void Begin() {
        for (var i = Owner.Targets.Count - 1; i >= 0; --i) {
            var clickable = Owner.Targets[i].GetData<ComponentMapObjectData>();
            if(clickable == null || clickable.IsClickable == false) {
                Owner.Targets.RemoveAt(i);
            }
        }
        GameCamera.UpdateRestrictions();
        Complete();
    }
}
