/*
 * Completes a tutorial step once any of the owner's targets is destroyed, listening to the static
 * EntityBase.OnEntityDestroy between Begin and End. The boolean that the event passes is ignored.
 */
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using System;

public class TutorialConditionEntityDestroyed : TutorialCondition
{
    public const string Name = "Conditions/EntityDestroyed";

    protected override void Begin()
    {
        EntityBase.OnEntityDestroy += Destroyed;
    }

    private void Destroyed(EntityBase _entityBase, bool _b)
    {
        if(Owner.Targets.Contains(_entityBase))
        {
            Complete();
        }
    }

    protected override void End()
    {
        EntityBase.OnEntityDestroy -= Destroyed;
    }
}
