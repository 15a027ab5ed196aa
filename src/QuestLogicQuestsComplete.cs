/*
 * Counts completed quests of one QuestType through the global completion event, and completes once
 * progress reaches Count. The event is subscribed when the quest begins and removed at OnEnd.
 * Progress is saved under "p", so OnStart can complete at once when a restored count already
 * suffices. Show points at the port for boat quests and at the Tasks component's target otherwise.
 */
using Mimenia.SDK;
using Mimenia.SDK.Quests;
using UnityEngine;

public class QuestLogicQuestsComplete : QuestLogic
{
    public const string Name = "Quests/CompleteQuests";
    public const string Description = "Завершить определенное количество квестов указанного вида";
    [SerializeField] private QuestType Type = QuestType.Citizen;
    public int Count = 5;

    protected int progress = 0;


    protected override string Autoname()
    {
        return "CompleteQuests: " + Type + " x " + Count;
    }

    protected override void OnQuestBegin()
    {
        base.OnQuestBegin();
        TaskManagerBasic.OnGlobalQuestComplete += CompleteCheck;
    }

    protected override void OnStart()
    {
        if(progress >= Count)
            Complete();
    }

    protected override void OnEnd()
    {
        TaskManagerBasic.OnGlobalQuestComplete -= CompleteCheck;
    }

    private void CompleteCheck(TaskManagerBasic _taskManagerBasic, QuestInfo _questInfo)
    {
        if(_questInfo == null || _questInfo.Type != Type)
            return;
        // Progress is incremented before the comparison, so with Count 5 the fifth matching
        // completion finishes this quest. Null quests and quests of other types are ignored above.
        if (++progress >= Count)
            Complete();
        onProgressUpdate.Execute();
    }

    public override QuestActions.Objective GetObjectivesInfo()
    {
        return new QuestActions.Objective(this, Language.Get("QuestCompleteQuests") + ": " + Type.ToString().CapitalLocalize(), Language.Get("QuestCompleteQuests_hint"), Icons.citizen.GetSprite(), progress, Count);
    }

    public override void Show()
    {
        TaskManagerBasic t = null;
        switch (Type)
        {
            case QuestType.Boat:
                var p = Player.Current.Entities.GetEntity<EntityPort>();
                if (p != null)
                {
                    ShowObject(p);
                    return;
                }
                // When no port exists, t stays null, so Show does nothing for boat quests.
                break;
            default:
                t = Player.Current.GetComponent<Tasks>();
                break;
        }

        if (t == null)
            return;
        
        ShowObject(t.GetTarget());
    }

    public override JsonObject Serialize()
    {
        var json = base.Serialize();
        json["p"] = progress;
        return json;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        // When "p" is missing, progress is restored as zero.
        progress = _data.Get("p", 0);
    }
}
