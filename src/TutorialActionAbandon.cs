/*
 * When the root is a QuestActions, marks its orders complete and stops them if present, then stops
 * the quest. Other roots are left alone, and the action completes in every case.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

using UnityEngine;
using UnityEngine.UI;

public class TutorialActionAbandon : TutorialAction
{
    public const string Name = "Quests/Abandon";

    protected override void Begin()
    {
        QuestActions quest = Root as QuestActions;
        if(quest != null)
        {
            if(quest.Orders != null)
            {
                quest.Orders.IsComplete = true;
                quest.Orders.Stop();
            }
           
            quest.Stop();
        }

        Complete();
    }
}
