/*
 * Assigns NewState as the current entity state of each owner target, then completes; with no
 * targets it only completes.
 */
using UnityEngine;

using Debug = UnityEngine.Debug;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionChangeState : TutorialAction
{
    public const string Name = "Entities/ChangeState";

    public EntityState NewState;

    protected override void Begin()
    {
        foreach(EntityBase e in Owner.Targets)
        {
            e.CurrentEntityState = NewState;
        }

        Complete();
    }
}
