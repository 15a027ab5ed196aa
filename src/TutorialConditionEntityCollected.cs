/*
 * Completes a tutorial step when any collectable among the owner's targets is collected. It
 * listens to the static EntityCollectable.OnCollected, which fires for every collectable, and
 * compares the collected object against each target by reference.
 */
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialConditionEntityCollected : TutorialCondition
{
    public const string Name = "Conditions/OnEntityCollected";

    protected override void Begin()
    {
        EntityCollectable.OnCollected += Collected;
    }

    protected override void End()
    {
        EntityCollectable.OnCollected -= Collected;
    }

    private void Collected(EntityCollectable _entityCollectable)
    {
        foreach (EntityBase target in Owner.Targets)
        {
            if(target != _entityCollectable)
            {
                continue;
            }
            Complete();

            return;
        }
    }
}
