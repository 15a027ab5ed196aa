using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;

/// <summary>
/// The board's vehicle (of its view), that brings the first rewards.
/// </summary>
public partial class EntityBoard
{
    public Vehicle Vehicle
    {
        get { return GetViewComponentInChildren<Vehicle>(); }
    }

    /// <summary>
    /// The board's first appearance: the rewards are given and its vehicle, if away, comes back.
    /// </summary>
    public void PlayFirstApperance(Item[] _rewards)
    {
        Player.Items.AddItems(_rewards, ViewGameObject, StatisticTag.Reward);
        if (Vehicle != null) Vehicle.Summon();
    }
}
