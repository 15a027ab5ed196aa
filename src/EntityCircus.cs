using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;

/// <summary>
/// Цирк: набор заказов (премейды генератора Task), которые игрок сдает по одному в коробках цирка.
/// Когда сданы все, идет представление; через Cooldown секунд (NextAvailable) цирк дает новый набор.
/// </summary>
public class EntityCircus : EntityBase
{
    public event Action<EntityCircus> OnGenerate;
    public event Action<EntityCircus, QuestInfo> OnBeforeTaskComplete;
    public event Action<EntityCircus, QuestInfo> OnTaskComplete;
    /// <summary>True when every task is done (the show), false when a new set begins.</summary>
    public event Action<EntityCircus, bool> OnComplete;

    [Id(typeof(TaskDatabase))]
    public int Task;

    public int Cooldown = 3600;

    public QuestInfo[] Tasks = new QuestInfo[0];

    /// <summary>
    /// Clocks time when the next set of tasks comes; 0 while the set is being done.
    /// </summary>
    public int NextAvailable;

    /// <summary>
    /// Tasks done since the circus was built.
    /// </summary>
    public int TasksComplete { get; private set; }

    public bool IsAllComplete
    {
        get { return Array.TrueForAll(Tasks, _task => _task.IsComplete); }
    }

    protected override void Init()
    {
        Generate();
        Clocks.OnTick += OnTick;
    }

    public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
    {
        Clocks.OnTick -= OnTick;
        base.Destroy(_isClearing, _removeViewObject);
    }

    private void OnTick()
    {
        if (NextAvailable > 0 && Clocks.time >= NextAvailable)
        {
            Generate();
            OnComplete.Execute(this, false);
        }
    }

    private void Generate()
    {
        NextAvailable = 0;
        Tasks = TaskDatabase.instance[Task].PremadeQuests.ConvertAll(_quest => (QuestInfo)_quest.Clone()).ToArray();
        OnGenerate.Execute(this);
    }

    /// <summary>
    /// Hands the task in when its items are there.
    /// </summary>
    public bool CompleteTask(QuestInfo _task)
    {
        if (_task.IsComplete || !_task.Ready) return false;
        OnBeforeTaskComplete.Execute(this, _task);
        Player.Tasks.QuestComplete(_task, true);
        TasksComplete++;
        if (IsAllComplete) NextAvailable = Clocks.time + Cooldown;
        OnTaskComplete.Execute(this, _task);
        if (IsAllComplete) OnComplete.Execute(this, true);
        return true;
    }

    public override JsonObject Serialize()
    {
        JsonObject json = base.Serialize();
        json["t"] = new List<QuestInfo>(Tasks).Serialize();
        json["n"] = NextAvailable;
        json["c"] = TasksComplete;
        return json;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        JsonArray tasks = _data.Get<JsonArray>("t", null);
        for (int i = 0; tasks != null && i < tasks.Count && i < Tasks.Length; i++)
        {
            Tasks[i].State = ((JsonObject)tasks[i]).Get("st", QuestState.Started);
        }
        NextAvailable = _data.Get("n", 0);
        TasksComplete = _data.Get("c", 0);
    }
} // class EntityCircus
