/*
 * Completes a tutorial step when any NPC among the owner's targets reports a finished quest. Begin
 * collects the targets that are EntityNPC and subscribes to each one's OnQuestComplete. End
 * unsubscribes from that same list and then drops it.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;

public class TutorialConditionCitizenQuestDone : TutorialCondition
{
    public const string Name = "Conditions/QuestDoneNPC";

    private List<EntityNPC> citizens;

    protected override void Begin()
    {
        citizens = new List<EntityNPC>();

        // With no targets at all, or none of them NPCs, the step logs an error and completes at
        // once instead of waiting.
        if (Owner.Targets.Count == 0)
        {
            Debug.LogError("No targets selected. Can't select a quest");
            Complete();
            return;
        }

        for (int i = Owner.Targets.Count - 1; i >= 0; i--)
        {
            EntityNPC entityCitizen = Owner.Targets[i] as EntityNPC;
            if (entityCitizen != null)
            {
                citizens.Add(entityCitizen);
            }
        }

        if (citizens.Count == 0)
        {
            Debug.LogError("No customers selected! Aborting!");
            Complete();
            return;
        }

        foreach (EntityNPC citizen in citizens)
        {
            citizen.OnQuestComplete += citizen_OnSold;
        }
    }

    private void citizen_OnSold(EntityNPC arg1, QuestInfo arg2, bool _isComplete)
    {
        // A quest event with _isComplete false leaves the step waiting.
        if (_isComplete)
        {
            Complete();
        }
    }

    protected override void End()
    {
        foreach (EntityNPC citizen in citizens)
        {
            citizen.OnQuestComplete -= citizen_OnSold;
        }
        citizens = null;
    }
}
