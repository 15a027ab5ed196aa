using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
/// Зона карты. Закрытую зону можно открыть, когда открыт хоть один её сосед: за цену и при населении,
/// которые даёт AreaInfoController менеджера; зона открывается по окончании таймера на Clocks.
/// </summary>
public class Area : MonoBehaviour, IClickable
{
    public enum ShowMode
    {
        Normal,
        AlwaysVisible,
        Frozen
    }

    /// <summary>
    /// The same modes under the name that ClickerArea uses.
    /// </summary>
    public static class AreaMode { public const ShowMode Frozen = ShowMode.Frozen; }

    public static event Action<Area> OnTimerBegin;
    public static event Action<Area> OnTimerEnd;
    public static event Action<Area, bool> OnGlobalUnlocked;
    public event Action<bool> OnUnlocked;
    /// <summary>
    /// True when the unlock timer starts, false when it ends.
    /// </summary>
    public event Action<bool> OnTimerStatus;

    public int Index;
    [Tooltip("Индекс прежней зоны, частью которой была эта: её сохранение открывает и эту")]
    public int OwnerIndex = -1;
    public bool UnlockedByDefault;
    public ShowMode Mode;
    public Vector3 Size = new Vector3(10, 1, 10);
    public List<Area> Neighbours = new List<Area>();
    [Tooltip("Своя цена, награда и время; AreaInfoController решает, брать ли их")]
    public List<Item> Price = new List<Item>();
    public List<Item> Reward = new List<Item>();
    public int UnlockTime;

    public bool Unlocked { get; private set; }
    /// <summary>
    /// Clocks time at which the unlock ends; 0 while it has not begun.
    /// </summary>
    public int UnlockFinishTime { get; private set; }

    public Transform Transform
    {
        get { return transform; }
    }

    public Vector3 Center
    {
        get { return transform.position; }
    }

    public Bounds ZoneBorder
    {
        get { return new Bounds(Center, Size); }
    }

    /// <summary>
    /// Locked, not being unlocked and next to an unlocked area.
    /// </summary>
    public bool EnabledForOpen
    {
        get { return !Unlocked && UnlockFinishTime <= 0 && Neighbours.Exists(n => n.Unlocked); }
    }

    /// <summary>
    /// Starts the unlock: takes the price and gives the reward of the current terms, then runs the
    /// timer. False, with nothing taken, when the area is not open for unlock, the controller refuses
    /// it or the current player lacks the price.
    /// </summary>
    public bool Unlock()
    {
        AreaInfoController info = AreaManager.instance.Info;
        if (!EnabledForOpen || info.GetAreaUnlockable(this) != null) return false;
        // The terms are read before the timer starts: a running unlock already moves them on.
        List<Item> reward = info.GetAreaReward(this, Reward);
        int time = info.GetAreaUnlockTime(this, UnlockTime);
        if (!Player.Current.Items.RemoveItems(info.GetAreaPrice(this, Price), gameObject, StatisticTag.PURCHASE)) return false;
        Player.Current.Items.AddItems(reward, gameObject, StatisticTag.Reward);
        UnlockFinishTime = Clocks.time + time;
        Clocks.Subscribe(this, UnlockFinishTime, Finish);
        OnTimerStatus.Execute(true);
        OnTimerBegin.Execute(this);
        return true;
    }

    /// <summary>
    /// A tap on a zone that may be opened: the dialog shows its price, reward and time and the button that unlocks it,
    /// or why it may not be opened yet.
    /// </summary>
    public void OnTap()
    {
        if (!EnabledForOpen) return;
        AreaInfoController info = AreaManager.instance.Info;
        string refusal = info.GetAreaUnlockable(this);
        if (refusal != null)
        {
            UIDialog.Show(new UIDialog.Label(refusal));
            return;
        }
        UIDialog.Show(new UIDialog.ItemListBuy(Language.Get("area_price"), info.GetAreaPrice(this, Price)),
            new UIDialog.ItemList(Language.Get("area_reward"), info.GetAreaReward(this, Reward)),
            new UIDialog.Label(Language.Get("area_time", Clocks.SecToTime(info.GetAreaUnlockTime(this, UnlockTime)))),
            new UIDialog.Button(Language.Get("area_unlock"), () => Unlock()));
    }

    /// <summary>
    /// Sets the area open or closed; _apply re-applies all areas at once, since the neighbours'
    /// EnabledForOpen changes too.
    /// </summary>
    public void Set(bool _unlocked, bool _apply)
    {
        Unlocked = _unlocked;
        if (_apply) AreaManager.instance.Apply();
    }

    /// <summary>
    /// Runs the timer of an unlock in progress and tells the listeners the area's state.
    /// </summary>
    internal void Apply()
    {
        if (!Unlocked && UnlockFinishTime > 0) Clocks.Subscribe(this, UnlockFinishTime, Finish);
        OnUnlocked.Execute(Unlocked);
        OnGlobalUnlocked.Execute(this, Unlocked);
    }

    private void Finish()
    {
        Set(true, true);
        OnTimerStatus.Execute(false);
        OnTimerEnd.Execute(this);
    }

    private void OnDestroy()
    {
        Clocks.Unsubscribe(this);
    }

    /// <summary>
    /// Back to the start state before a save is read.
    /// </summary>
    public void BeforeDeserialize()
    {
        Clocks.Unsubscribe(this);
        UnlockFinishTime = 0;
        Unlocked = UnlockedByDefault;
    }

    /// <summary>
    /// {"i": index} for an area unlocked by the player, with "t" the finish time while the unlock
    /// runs; null when there is nothing to keep.
    /// </summary>
    public JsonObject Serialize()
    {
        if (UnlockedByDefault || !Unlocked && UnlockFinishTime <= 0) return null;
        JsonObject o = new JsonObject { ["i"] = Index };
        if (!Unlocked) o["t"] = UnlockFinishTime;
        return o;
    }

    /// <summary>
    /// Reads an entry of Serialize, or a bare index of an unlocked area.
    /// </summary>
    public void Deserialize(object _data)
    {
        UnlockFinishTime = JSONHelper.Get(_data as JsonObject, "t", 0);
        Set(UnlockFinishTime <= 0, false);
    }
}
