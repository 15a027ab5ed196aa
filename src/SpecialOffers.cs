/*
 * Runs at most one timed special offer at a time, held in the static Offer and Timeout that Save
 * and Load persist under "offers". An offer is tried when Conditions unlocks, on level up, and
 * when the clock reaches Timeout while none is running. TryTakeOffer waits through CallTimeout
 * with 5, then takes an offer or requeues itself until no window is open. Timeout holds the
 * running offer's end time and, after StopOffer, the end of the cooldown. Buying the running
 * offer's main good ends it early.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Tools;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

public class SpecialOffers : MonoBehaviour
{
    public UnlockableValue Conditions;

    [CanBeNull]
    public static OfferType Offer;
    public static long Timeout = -1;
    public static event System.Action<OfferType, long> OnOfferBegin;
    public static event System.Action<OfferType, long> OnOfferRefresh;
    public static event System.Action<long> OnOfferEnd;

    [Tooltip("Время между офферами")] [FormerlySerializedAs("offerCooldown")]
    public int OfferCooldown = 86400;

    [ListDrawerSettings(ListElementLabelName = "MainTag")] [FormerlySerializedAs("offers")]
    public List<OfferType> Offers = new List<OfferType>();

    public static bool IsActive
    {
        get { return Offer != null; }
    }

    private void Awake()
    {
        Conditions.Init(Player.Current);
        Conditions.OnUnlocked += UnlockOffer;
        Player.OnLoaded += OnLoaded;
        Player.OnLevelUp += LevelUp;
        PlayerItems.OnGlobalPurchased += OnGlobalPurchased;
        PlayerData.SerializationSubscribe<JsonObject>("offers", Save, Load, false);
    }

    private void OnDestroy()
    {
        Conditions.Unsubscribe();
        Player.OnLoaded -= OnLoaded;
        Player.OnLevelUp -= LevelUp;
        PlayerItems.OnGlobalPurchased -= OnGlobalPurchased;
        PlayerData.SerializationUnsubscribe("offers");
    }

    private void OnGlobalPurchased(VirtualGood _good)
    {
        if (Offer != null && _good.Equals(Offer.MainGood)) StopOffer();
    }

    private void UnlockOffer()
    {
        TryTakeOffer();
    }

    public void LevelUp(Player pPlayer)
    {
        TryTakeOffer();
    }


    private void OnLoaded(Player _player, bool _b)
    {
        RefreshEvents();
    }

    void OnApplicationPause(bool _isPaused)
    {
        RefreshEvents();
    }

    private void RefreshEvents()
    {
        // Re-subscribes so that TimerReached fires at the current Timeout after a load or resume.
        // Listeners get a refresh or end event that matches the state.
        Clocks.Subscribe(this, Timeout, TimerReached);

        if (Offer != null)
        {
            OnOfferRefresh.Execute(Offer, Timeout);
        }
        else
        {
            OnOfferEnd.Execute(Timeout);
        }
    }

    void TimerReached()
    {
        // Ignores callbacks that arrive before Timeout. The same callback then either starts an
        // offer or ends the running one.
        if (Clocks.time < Timeout) return;
        if (Offer == null) TryTakeOffer();
        else StopOffer();
    }

    private void TryTakeOffer()
    {
        if (!Conditions.IsUnlocked()) return;
        // Blocked while an offer runs or while the cooldown end in Timeout is still ahead of the
        // clock.
        if (Offer != null || Timeout > Clocks.time) return;

        this.CallTimeout(
            () =>
            {
                if (!GUIManager.Instance.AnyWindowsOpened() &&
                    GUIManager.Instance.GetWindow<UISuperOfferInterface>().CanBeOpened())
                {
                    TakeOffer();
                }
                else
                {
                    // The retry is handed to the GUI queue, so it runs again only when the manager
                    // calls it.
                    GUIManager.Instance.CallInQueue(TryTakeOffer);
                }
            }, 5);
    }

    private void TakeOffer()
    {
        if (Offer != null) return;
        var buySum = BankBundles.BuySum;
        var level = Player.Current.level;
        // Offers with a priority formula are sorted high to low and pulled out, the rest are
        // shuffled, and the sorted block is reinserted at a random index. For example, [A,B,C,D]
        // with priority on B and D (D higher) gives block [D,B] and rest [C,A]. With insertPos 1
        // the result is [C,D,B,A]. The serialized Offers list is reordered in place.
        var prioritySorted = new List<OfferType>(Offers.Count);
        foreach (var offer in Offers)
        {
            if (offer.IsPriorityDefined()) prioritySorted.Add(offer);
        }

        prioritySorted.Sort(OfferPriority);
        foreach (var offer in prioritySorted)
        {
            Offers.Remove(offer);
        }

        Offers.Shuffle();
        var insertPos = Random.Range(0, Offers.Count);
        // If every offer has a priority, Offers is empty and insertPos is 0, so the block is
        // appended.
        for (var i = insertPos; i < insertPos + prioritySorted.Count; i++)
        {
            if (i >= Offers.Count)
                Offers.Add(prioritySorted[i - insertPos]);
            else
                Offers.Insert(i, prioritySorted[i - insertPos]);
        }

        // The first offer in this order that passes the level, quest and buy-limit checks is
        // taken. If none passes, nothing starts and Timeout is unchanged.
        for (var i = 0; i < Offers.Count; i++)
        {
            var offer = Offers[i];
            if (offer == null) continue;
            if (Player.Current.level < offer.Level) continue;
            var questsComplete = true;
            // Any required quest that is not complete disqualifies the offer.
            for (var j = offer.QuestsRequired.Length - 1; j >= 0; j--)
            {
                if (!Player.Current.Quests.IsComplete(QuestDatabase.Instance[offer.QuestsRequired[j]]))
                {
                    questsComplete = false;
                    break;
                }
            }

            if (!questsComplete) continue;

            if (offer.MaxBuyCount >= 0)
            {
                var buyCount = Player.Current.LifeTimeValue.GetBuyCount(offer.MainTag);
                if (buyCount >= offer.MaxBuyCount) continue;
            }

            Offer = offer;
            Timeout = Clocks.time + Offer.OfferTime;
            Clocks.Subscribe(this, Timeout, TimerReached);
            OnOfferBegin.Execute(Offer, Timeout);
            return;
        }
    }

    private void StopOffer()
    {
        if (Offer == null) return;
        // The cooldown is added to the scheduled end, not to the current time. An offer due to end
        // at 10000 with the default 86400 cooldown allows the next one at 96400, even if it was
        // bought earlier.
        Timeout += OfferCooldown;
        Offer = null;
        Clocks.Subscribe(this, Timeout, TimerReached);
        OnOfferEnd.Execute(Timeout);
    }

    private int OfferPriority(OfferType _lh, OfferType _rh)
    {
        // Reversed operands give a descending sort. Sign turns the float difference into -1, 0 or
        // 1.
        return System.Math.Sign(_rh.GetOfferPriority() - _lh.GetOfferPriority());
    }

    private JsonObject Save(Player _player)
    {
        if (!_player.IsCurrent()) return null;
        JsonObject data = new JsonObject();
        if (Offer != null) data["o"] = Offer.MainTag;
        // A Timeout of 0 or less is not written, so it loads back as -1.
        if (Timeout > 0) data["t"] = Timeout;
        return data;
    }

    private void Load(Player _player, JsonObject _data)
    {
        if (!_player.IsCurrent()) return;
        // Drops the old clock subscription. RefreshEvents subscribes again when it runs.
        Clocks.Unsubscribe(this);
        Timeout = _data.Get("t", -1L);
        var offerTag = _data.Get<string>("o", null);
        Offer = null;
        foreach (var offerType in Offers)
        {
            // A missing or unknown tag leaves Offer null.
            if (offerType.MainTag != offerTag) continue;
            Offer = offerType;
            break;
        }

        // An offer that expired while the game was away is ended here, with the cooldown counted
        // from its stored end time.
        if (Offer != null && Timeout < Clocks.time)
        {
            Timeout += OfferCooldown;
            Offer = null;
        }
    }
}
