using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;

/// <summary>
/// Доска заказов: работает после починки (RepairPrice); держит Size заказов из премейдов своего
/// генератора (Task), а когда они кончаются, из заказов, созданных по формулам его категории.
/// Место сданного или отклоненного заказа ждет RejectTime секунд, потом в нем появляется
/// следующий заказ. Касание починенной доски открывает ее заказы, касание сломанной предлагает починку.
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
        GetData<ComponentMapObjectData>().OnSelectFirst += OnSelectFirst;
    }

    private bool OnSelectFirst(bool _taken)
    {
        if (!_taken && !IsRepaired)
        {
            UIDialog.Show(new UIDialog.ItemListBuy(Language.Get("area_price"), GetPrice()), new UIDialog.Button(Language.Get("board_repair"), () => Repair()));
            return true;
        }
        return _taken || WindowBase.Open<UIOrdersInterface>(this);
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
        if (_quest.State != QuestState.Active || _quest.time > Clocks.time || !Player.Tasks.QuestComplete(_quest, true)) return false;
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
    /// The next order comes at once, for the gems of the wait left (GamePricing.SpeedUpPrice, as its row shows);
    /// short of gems, nothing is taken and the bank opens.
    /// </summary>
    public void SpeedUp(QuestInfo _quest)
    {
        if (!Player.Items.RemoveItem(ItemDatabase.instance.bankCurrencyId, GamePricing.SpeedUpPrice((int)(_quest.time - Clocks.time), QuestType.Animal), null, StatisticTag.PURCHASE))
        {
            Payment.ShowBank(ItemDatabase.instance.bankCurrencyId, StatisticTag.PURCHASE);
            return;
        }
        _quest.time = Clocks.time;
        OnTick();
    }

    private void OnDestroy()
    {
        Clocks.OnTick -= OnTick;
    }

    /// <summary>
    /// Fills the free places whose time has come with the next premade orders not done yet, then with
    /// generated ones. A loaded place takes back its order from the ones Tasks restored.
    /// </summary>
    private void OnTick()
    {
        if (!IsRepaired) return;
        bool changed = false;
        for (int i = 0; i < Size; i++)
        {
            QuestInfo old = Tasks.Get(i);
            if (old != null && old.State == QuestState.Active && !Player.Tasks.ActiveQuests.Contains(old))
            {
                Tasks[i] = old = Player.Tasks.ActiveQuests.Find(_quest => _quest.OwnerID == Task && !Tasks.Contains(_quest)) ?? new QuestInfo();
                changed = true;
            }
            if (old != null && (old.State == QuestState.Active || old.time > Clocks.time)) continue;
            PremadeQuest next = TaskDatabase.instance[Task].PremadeQuests.Find(_quest => !Player.Tasks.IsCompleted(_quest) && !Tasks.Exists(_task => _task.ComplexID == _quest.ComplexID));
            QuestInfo quest = next != null ? next.Clone() : Generate();
            if (quest == null) break;
            if (old != null) Tasks[i] = quest;
            else Tasks.Add(quest);
            Player.Tasks.QuestBegin(quest);
            changed = true;
        }
        if (!changed) return;
        OnGenerateTasks.Execute(this);
        OnAvailable.Execute();
    }

    /// <summary>
    /// An order made by the formulas of the generator's category (TaskDatabase.Settings): up to
    /// TaskPositionsMax items that the player's map makes or drops, each counted by TaskItemCount out of
    /// the order's price and size (a dropped one through the drop objective), and the currency rewards
    /// priced over its items. Null without settings or items.
    /// </summary>
    private QuestInfo Generate()
    {
        TaskData data = TaskDatabase.instance[Task];
        TaskDatabase.CategorySettings settings = TaskDatabase.instance.Settings.Find(_settings => _settings.Category == data.Category);
        if (settings == null) return null;
        Expression.Arg level = new Expression.Arg("L", Player.level);
        Expression.Arg random = new Expression.Arg("R", UnityEngine.Random.value);
        double price = settings.TaskPrice.Evaluate(level, random);
        double size = settings.TaskSize.Evaluate(level, random);
        List<ItemData> items = ItemDatabase.instance.entries.ConvertAll(_entry => (ItemData)_entry).FindAll(_item => _item.Category == ItemCategory.DEFAULT && _item.Level <= Player.level && !data.RewardList.Items.Contains(_item.id)
            && (ToolsDropper.GetDropperInfo(_item.id).Info.Count > 0 || Player.Entities.GetEntities().Exists(_entity => _item.GetRecipe(_entity) != null)));
        int places = Math.Min(settings.TaskPositionsMax.EvaluateToInt(level, random), items.Count);
        QuestInfo quest = new QuestInfo { OwnerID = Task, Type = data.Category };
        for (int i = 0; i < places; i++)
        {
            ItemData item = items[UnityEngine.Random.Range(0, items.Count)];
            items.Remove(item);
            int count = Math.Max(1, settings.TaskItemCount.EvaluateToInt(level, random, new Expression.Arg("P", item.BasicPrice), new Expression.Arg("PF", price),
                new Expression.Arg("S", size / places), new Expression.Arg("SF", size), new Expression.Arg("l", item.Level)));
            if (ToolsDropper.GetDropperInfo(item.id).Info.Count > 0)
            {
                QuestLogicGetDrop_Objective drop = new QuestLogicGetDrop_Objective { Koef = count };
                drop.Generate(item);
                count = (int)drop.Target.Count;
            }
            if (count > 0) quest.Tasks.Add(new QuestTask { id = item.id, Count = count });
        }
        foreach (TaskDatabase.CurrencyReward reward in settings.CurrencyRewards)
        {
            int total = 0;
            foreach (QuestTask task in quest.Tasks)
            {
                total += reward.PriceFormula.EvaluateToInt(level, new Expression.Arg("P", task.Data.BasicPrice), new Expression.Arg("C", (int)task.Count), new Expression.Arg("l", task.Data.Level));
            }
            quest.Rewards.Add(new QuestReward(reward.Type, total, reward.Visibility));
        }
        return quest.Tasks.Count > 0 ? quest : null;
    }

    public override JsonObject Serialize()
    {
        JsonObject json = base.Serialize();
        if (IsRepaired) json["r"] = true;
        // The places: their orders are saved by Tasks, so only their states and times are kept here.
        json["t"] = new JsonArray(Tasks.ConvertAll(_task => (object)new JsonObject { { "st", _task.State }, { "tm", _task.time } }));
        return json;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        IsRepaired = _data.Get("r", false);
        Tasks.Clear();
        foreach (object place in _data.Get("t", new JsonArray()))
        {
            Tasks.Add(new QuestInfo { State = ((JsonObject)place).Get("st", QuestState.None), time = ((JsonObject)place).Get("tm", -1L) });
        }
    }
} // class EntityBoard
