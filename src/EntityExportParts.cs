using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;

/// <summary>
/// Станция экспорта: заказы (Requests, премейды генератора Task) грузятся в вагоны поезда. Когда все
/// собраны, поезд (транспорт вида) уходит на TravelTime секунд и привозит награды заказов по одной части
/// на вагон; потом приходят новые заказы. Сломанная станция (BROKEN) не работает.
/// </summary>
public class EntityExportParts : EntityBase
{
    public event Action OnGenerate;
    public event Action<QuestInfo, PlayerItems.EffectStack> OnRequestComplete;
    public event Action OnRewardTaken;
    public event Action<int> OnBeforeRewardPartTaken;
    public event Action<int> OnRewardPartTaken;

    [Id(typeof(TaskDatabase))]
    public int Task;
    public int TravelTime = 600;

    public QuestInfo[] Requests = new QuestInfo[0];

    /// <summary>
    /// Clocks time when the train is due back; -1 while it stands at the station.
    /// </summary>
    public int NextArriveTime = -1;

    public bool IsRepaired
    {
        get { return CurrentEntityState != EntityState.BROKEN; }
    }

    private Vehicle Train
    {
        get { return GetViewComponentInChildren<Vehicle>(); }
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

    protected override void OnViewEnable()
    {
        Train.OnReturnEvent += OnReturn;
        // A train that is away in the save leaves the stand again; one at the stand shows its carriages.
        if (NextArriveTime > 0) Train.Send();
        else ((global::Train)Train).InitCarriages(false);
    }

    protected override void OnViewDisable()
    {
        Train.OnReturnEvent -= OnReturn;
    }

    /// <summary>
    /// Loads the request's items into its carriage; the last one sends the train.
    /// </summary>
    public bool CompleteRequest(QuestInfo _request)
    {
        if (!IsRepaired || NextArriveTime > 0 || _request.IsComplete) return false;
        Player.Items.EffectDelayBegin();
        bool removed = Player.Items.RemoveItems(_request.Tasks.ToItems(), null, StatisticTag.NONE);
        PlayerItems.EffectStack stack = Player.Items.EffectDelayEnd();
        if (!removed) return false;
        _request.State = QuestState.Complete;
        OnRequestComplete.Execute(_request, stack);
        if (Array.TrueForAll(Requests, _quest => _quest.IsComplete))
        {
            NextArriveTime = Clocks.time + TravelTime;
            Train.Send();
        }
        return true;
    }

    private void OnTick()
    {
        if (NextArriveTime > 0 && Clocks.time >= NextArriveTime)
        {
            NextArriveTime = -1;
            Train.Summon();
        }
    }

    /// <summary>
    /// The train brings the rewards, a part per carriage, then the new requests come.
    /// </summary>
    private void OnReturn()
    {
        for (int i = 0; i < Requests.Length; i++)
        {
            OnBeforeRewardPartTaken.Execute(i);
            Player.Items.AddItems(Requests[i].Rewards.ToItems(), ViewGameObject, StatisticTag.Reward);
            OnRewardPartTaken.Execute(i);
        }
        OnRewardTaken.Execute();
        Generate();
    }

    private void Generate()
    {
        Requests = TaskDatabase.instance[Task].PremadeQuests.ConvertAll(_quest => (QuestInfo)_quest.Clone()).ToArray();
        OnGenerate.Execute();
    }

    public override JsonObject Serialize()
    {
        JsonObject json = base.Serialize();
        json["t"] = NextArriveTime;
        json["r"] = new JsonArray(Array.ConvertAll(Requests, _request => (object)_request.State));
        return json;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        NextArriveTime = _data.Get("t", -1);
        JsonArray states = _data.Get("r", new JsonArray());
        for (int i = 0; i < Requests.Length && i < states.Count; i++) Requests[i].State = (QuestState)states[i].Cast(0);
    }
}
