using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;

/// <summary>
/// Житель с заказом: берет следующий премейд своего генератора (Task) и ждет, пока игрок его
/// выполнит; тап по жителю с готовым заказом сдает заказ.
/// </summary>
public class EntityNPC : EntityBase
{
    public static event Action<EntityNPC, QuestInfo, bool> OnGlobalQuestComplete;
    public event Action<EntityNPC, QuestInfo, bool> OnQuestComplete;
    /// <summary>The NPC came with its order and waits.</summary>
    public event Action<EntityNPC> OnArrived;

    [Id(typeof(TaskDatabase))]
    public int Task;

    public QuestInfo Quest { get; private set; }

    public bool IsWaitingForQuest
    {
        get { return Quest != null && Quest.State == QuestState.Active; }
    }

    protected override void Init()
    {
        GetData<ComponentMapObjectData>().OnSelectFirst += OnTap;
    }

    private bool OnTap(bool _taken)
    {
        if (_taken || !IsWaitingForQuest || !Player.Tasks.QuestComplete(Quest, true)) return _taken;
        if (OnQuestComplete != null) OnQuestComplete(this, Quest, true);
        if (OnGlobalQuestComplete != null) OnGlobalQuestComplete(this, Quest, true);
        return true;
    }

    /// <summary>
    /// Gives the NPC an order: _quest, or with null the first premade of its generator not done yet.
    /// </summary>
    public void GiveQuest(QuestInfo _quest = null)
    {
        if (_quest == null)
        {
            TaskData data = TaskDatabase.instance[Task];
            _quest = (data.PremadeQuests.Find(_premade => !Player.Tasks.IsCompleted(_premade)) ?? data.PremadeQuests[0]).Clone();
        }
        if (Quest != null) Player.Tasks.ActiveQuests.Remove(Quest);
        Quest = _quest;
        Player.Tasks.QuestBegin(Quest);
        OnArrived.Execute(this);
    }
} // class EntityNPC
