/*
 * Completes a tutorial step for one quest. It completes at once if Quest is unset, or if the quest
 * is already complete and ExecuteIfAlreadyComplete is set. Otherwise, when ExecuteAfterComplete is
 * set, it completes when CBQuestManager reports that quest as done.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;

public class TutorialConditionQuestComplete : TutorialCondition
{
    public const string Name = "Conditions/OnQuestComplete";

    public QuestData Quest;

    public bool ExecuteIfAlreadyComplete = true;

    public bool ExecuteAfterComplete = true;

    protected override string Autoname()
    {
        // Appends the quest's asset name to the base name when a quest is set.
        return base.Autoname() + (Quest != null ? ": " + Quest.name : string.Empty);
    }

    protected override void Begin()
    {
        if (Quest == null)
        {
            Complete();
            return;
        }

        if (ExecuteIfAlreadyComplete && Player.Current.Quests.IsComplete(Quest))
        {
            Complete();
            return;
        }

        // With ExecuteAfterComplete off and the quest not yet complete, this condition adds no way
        // for the step to complete.
        if(ExecuteAfterComplete)
        {
            CBQuestManager.OnQuestComplete += CheckComplete;
        }
    }

    protected override void End()
    {
        CBQuestManager.OnQuestComplete -= CheckComplete;
    }

    private void CheckComplete(QuestActionsOrder _questActionsOrder)
    {
        if (_questActionsOrder.OwnerQuest == Quest)
        {
            Complete();
        }
    }
}
