using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;

/// <summary>
/// Доска заказов: работает после починки (RepairPrice); держит Size заказов из премейдов своего
/// генератора (Task). Место сданного или отклоненного заказа ждет RejectTime секунд, потом в нем
/// появляется следующий заказ.
/// </summary>
public partial class EntityBoard : EntityBase, EntityDatabase.IUnlockable
{
    public event Action<EntityDatabase.IUnlockable> OnRepaired;
    public event Action<EntityBoard> OnGenerateTasks;
    public event Action<EntityBoard, QuestInfo> OnQuestComplete;
    public event Action<EntityBoard, QuestInfo> OnQuestRejected;
    /// <summary>
    /// New orders came onto the board.
    /// </summary>
    public event Action OnAvailable;
    /// <summary>
    /// An order was handed in and its reward paid.
    /// </summary>
    public event Action<bool> OnCollectReward;

    [Id(typeof(TaskDatabase))]
    public int Task;

    public int Size = 3;

    public int RejectTime = 600;

    public List<Item> RepairPrice = new List<Item>();

    public List<QuestInfo> Tasks = new List<QuestInfo>();

    public bool IsRepaired { get; private set; }

    /// <summary>
    /// An order on the board can be played now.
    /// </summary>
    public bool IsAvailable
    {
        get { return IsRepaired && Tasks.Exists(_task => _task.State == QuestState.Active); }
    }

    /// <summary>
    /// An order is ready to hand in for its reward.
    /// </summary>
    public bool GotRewards
    {
        get { return Tasks.Exists(_task => _task.State == QuestState.Active && _task.Ready); }
    }

    public List<Item> GetPrice()
    {
        return RepairPrice;
    }

    protected override void Init()
    {
        Clocks.OnTick += OnTick;
    }

    public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
    {
        Clocks.OnTick -= OnTick;
        base.Destroy(_isClearing, _removeViewObject);
    }

    public bool Repair()
    {
        if (IsRepaired || !Player.Items.RemoveItems(RepairPrice, null, StatisticTag.NONE)) return false;
        IsRepaired = true;
        OnRepaired.Execute(this);
        OnTick();
        return true;
    }

    /// <summary>
    /// Hands the order in (its items are taken); its place waits RejectTime.
    /// </summary>
    public bool Complete(QuestInfo _quest)
    {
        if (_quest.time > Clocks.time || !Player.Tasks.QuestComplete(_quest, true)) return false;
        _quest.time = Clocks.time + RejectTime;
        OnQuestComplete.Execute(this, _quest);
        OnCollectReward.Execute(true);
        return true;
    }

    public void Reject(QuestInfo _quest)
    {
        Player.Tasks.ActiveQuests.Remove(_quest);
        _quest.State = QuestState.None;
        _quest.time = Clocks.time + RejectTime;
        OnQuestRejected.Execute(this, _quest);
    }

    /// <summary>
    /// The next order comes at once.
    /// </summary>
    public void SpeedUp(QuestInfo _quest)
    {
        _quest.time = Clocks.time;
        OnTick();
    }

    /// <summary>
    /// Fills the free places whose time has come with the next premade orders not done yet.
    /// </summary>
    private void OnDestroy()
    {
        Clocks.OnTick -= OnTick;
    }

    private void OnTick()
    {
        if (!IsRepaired) return;
        bool changed = false;
        for (int i = 0; i < Size; i++)
        {
            QuestInfo old = Tasks.Get(i);
            if (old != null && (old.State == QuestState.Active || old.time > Clocks.time)) continue;
            PremadeQuest next = TaskDatabase.instance[Task].PremadeQuests.Find(_quest => !Player.Tasks.IsCompleted(_quest) && !Tasks.Exists(_task => _task.ComplexID == _quest.ComplexID));
            if (next == null) break;
            QuestInfo quest = next.Clone();
            if (old != null) Tasks[i] = quest;
            else Tasks.Add(quest);
            Player.Tasks.QuestBegin(quest);
            changed = true;
        }
        if (!changed) return;
        OnGenerateTasks.Execute(this);
        OnAvailable.Execute();
    }

    public override JsonObject Serialize()
    {
        JsonObject json = base.Serialize();
        if (IsRepaired) json["r"] = true;
        return json;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        IsRepaired = _data.Get("r", false);
    }
} // class EntityBoard
