/*
 * Shows a countdown button while a special offer runs and hides it when none does. Awake
 * subscribes to SpecialOffers events for the object's lifetime and syncs to any offer already
 * running. The clock tick is hooked only while the object is enabled. Each tick shows rounded-up
 * whole minutes, redrawn only when the minute changes, then per-second text with a colour change
 * and particles near the end.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;
public class UISpecialOfferButton : MonoBehaviour
{
    [Header("Timer")] public Text Timer;
    [Tooltip("Эффект, проигрываемый на последних секундах таймера")] public ParticleSystem LastSecondsEffect;
    public Color ColorNormal;
    public Color ColorLastSeconds;
    [Header("Last Seconds"),Tooltip("Длительность \nПоследних секунд\n таймера")] public int LastSecondsLength = 10*60;
    [Tooltip("Количесто партиклей, выпускаемых каждую секунду в конце таймера")] public int LastSecondsEmit = 3;
    int lastMinute = -1;

    #region MonoBehaviour

    void Awake()
    {
        SpecialOffers.OnOfferBegin += OnOfferBegin;
        SpecialOffers.OnOfferRefresh += OnOfferRefresh;
        SpecialOffers.OnOfferEnd += OnOfferEnds;

        if (SpecialOffers.Offer != null)
            OnOfferBegin(SpecialOffers.Offer, SpecialOffers.Timeout);
        else
            OnOfferEnds(0);
    }

    void OnDestroy()
    {
        SpecialOffers.OnOfferBegin -= OnOfferBegin;
        SpecialOffers.OnOfferRefresh -= OnOfferRefresh;
        SpecialOffers.OnOfferEnd -= OnOfferEnds;
    }

    void OnEnable()
    {
        Clocks.OnTick += ClockTick;
    }

    void OnDisable()
    {
        Clocks.OnTick -= ClockTick;
    }

    #endregion

    void OnOfferBegin(OfferType _offerType, long _l)
    {
        OnOfferRefresh(_offerType, _l);
        GUIManager.Instance.OpenWindow<UISuperOfferInterface>(); 
    }
    void OnOfferRefresh(OfferType _offerType, long _l)
    {
        gameObject.SetActive(true);
        // Forces the tick below to redraw the minute text immediately.
        lastMinute = -1;
        ClockTick();
    }
    void OnOfferEnds(long _l)
    {
        gameObject.SetActive(false);
    }

    void ClockTick()
    {
        if (SpecialOffers.Offer == null)
            return;

        // Seconds remaining, and negative once the timeout passes.
        int timeLeft = (int) (SpecialOffers.Timeout - Clocks.time);

        if (timeLeft < LastSecondsLength)
        {
            // Ensures the minute text is redrawn if time left rises back above the threshold.
            lastMinute = -1;
            LastSecondsEffect.Emit(LastSecondsEmit);
            Timer.color = ColorLastSeconds;
            Timer.text = Clocks.SecToTime(timeLeft);
            return;
        }

        Timer.color = ColorNormal;


        // For example, 601 seconds gives 11, so the timer shows 660 seconds.
        var minute = Mathf.CeilToInt(timeLeft / 60f);
        if (minute != lastMinute)
        {
            lastMinute = minute;
            Timer.text = Clocks.SecToTime(60f * lastMinute);
        }
    }
}
