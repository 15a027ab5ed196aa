/*
 * Switches the target stage's owner into that stage; Begin never calls Complete itself.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Object = UnityEngine.Object;

public class TutorialActionGoTo : TutorialAction {
    public const string Name = "Misc/GoTo";

    public TutorialStage Target;

    protected override void Begin() {
        Target.Owner.StateChange(Target);
    }

}
