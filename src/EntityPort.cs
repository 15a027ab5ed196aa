using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;

/// <summary>
/// Порт: заказы (Requests, премейды генератора Task) грузятся в ящики у причала (PortBox). Когда все
/// заказы собраны, корабль (Ship, транспорт вида) уходит на TravelTime секунд и возвращается с грузом
/// Rewards и новыми заказами.
/// </summary>
public class EntityPort : EntityBase
{
    /// <summary>
    /// One order of the port: the quest whose items fill a box.
    /// </summary>
    public class Request
    {
        public QuestInfo BaseQuest;
    }

    public event Action OnShipSend;
    public event Action OnShipReturn;
    public event Action OnGotReward;
    public event Action OnRewardTaken;

    [Id(typeof(TaskDatabase))]
    public int Task;
    /// <summary>Player level the port works from.</summary>
    public int Level = 1;
    public int TravelTime = 600;
    public Item[] Rewards = new Item[0];

    public Request[] Requests = new Request[0];

    /// <summary>
    /// Clocks time when the ship is due back; -1 while it is in port.
    /// </summary>
    public int NextArriveTime = -1;

    public Vehicle Ship
    {
        get { return GetViewComponentInChildren<Vehicle>(); }
    }

    protected override void Init()
    {
        Generate();
    }

    protected override void OnViewEnable()
    {
        Ship.OnReturnEvent += OnReturn;
        // A ship that is away in the save leaves the stand again.
        if (NextArriveTime > 0) Ship.Send();
    }

    protected override void OnViewDisable()
    {
        Ship.OnReturnEvent -= OnReturn;
    }

    /// <summary>
    /// Sends the ship when every request is complete.
    /// </summary>
    public bool TrySendShip()
    {
        if (NextArriveTime > 0 || !Array.TrueForAll(Requests, _request => _request.BaseQuest.IsComplete)) return false;
        NextArriveTime = Clocks.time + TravelTime;
        Ship.Send();
        OnShipSend.Execute();
        return true;
    }

    /// <summary>
    /// Calls the ship back at once.
    /// </summary>
    public void ForceStart()
    {
        if (NextArriveTime <= 0) return;
        NextArriveTime = -1;
        Ship.Summon();
    }

    private void OnReturn()
    {
        NextArriveTime = -1;
        Generate();
        OnShipReturn.Execute();
        OnGotReward.Execute();
        Player.Items.AddItems(Rewards, ViewGameObject, StatisticTag.Reward);
        OnRewardTaken.Execute();
    }

    private void Generate()
    {
        Requests = TaskDatabase.instance[Task].PremadeQuests.ConvertAll(_quest => new Request { BaseQuest = _quest.Clone() }).ToArray();
    }

    public override JsonObject Serialize()
    {
        JsonObject json = base.Serialize();
        json["t"] = NextArriveTime;
        json["r"] = new JsonArray(Array.ConvertAll(Requests, _request => (object)_request.BaseQuest.State));
        return json;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        NextArriveTime = _data.Get("t", -1);
        JsonArray states = _data.Get("r", new JsonArray());
        for (int i = 0; i < Requests.Length && i < states.Count; i++) Requests[i].BaseQuest.State = (QuestState)states[i].Cast(0);
    }
}
