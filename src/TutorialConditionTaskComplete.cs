/*
 * Completes a tutorial step when any TaskManagerBasic reports a completed quest whose OwnerID
 * equals TaskID. A negative TaskID, such as the default -1, accepts any completed quest.
 */
using UnityEngine;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;

public class TutorialConditionTaskComplete : TutorialCondition
{
    public const string Name = "Conditions/TaskComplete";

    [Id(typeof(TaskDatabase))]
    public int TaskID = -1;
    
    protected override void Begin()
    {
        TaskManagerBasic.OnGlobalQuestComplete += OnQuestComplete;
    }

    protected override void End()
    {
        TaskManagerBasic.OnGlobalQuestComplete -= OnQuestComplete;
    }

    private void OnQuestComplete(TaskManagerBasic _taskManagerBasic, QuestInfo _questInfo)
    {
        if(TaskID < 0 || _questInfo.OwnerID == TaskID)
        {
            Complete();
        }
    }
}
