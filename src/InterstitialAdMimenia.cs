/*
 * Shows a Google Mobile Ads interstitial when any of ten game windows closes, provided the player
 * qualifies and a cooldown has passed. The first component becomes the static instance in Awake.
 * Start builds the ad, wires the window and ad events, queues the first load five seconds later
 * and registers the last-show time for saving under "iad". An ad opening stamps lastShow and
 * requests the next ad, while a failed load, leaving the app or a refused show only requests
 * again. The cooldown comes from an expression of the player's spending power.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.Tools;
using UnityEngine;
using Mimenia.SDK.GUI;

public class InterstitialAdMimenia : MonoBehaviour
{
    /// <summary>
    /// Players below this level are never shown an interstitial.
    /// </summary>
    [SerializeField]
    int minLevel;

    [SerializeField]
    [ExpressionArgument("S", 0d, "Player spending power")]
    Expression cooldownTimeExp;

    /// <summary>
    /// Cooldown in Clocks.time units, from the expression rounded to the nearest int; for example,
    /// a result of 119.6 gives 120.
    /// </summary>
    public int CoolDownTime
    {
        get
        {
            return Mathf.RoundToInt((float)cooldownTimeExp.Evaluate(new Expression.Arg("S", Player.Current.LifeTimeValue.spendingPower)));
        }
    }

    private InterstitialAd interstitialAd;
    protected static InterstitialAdMimenia instance;
    private Coroutine adRequestRoutine;
    /// <summary>
    /// Clocks.time when an ad last opened; shared across instances, written by Serialize and
    /// restored by Deserialize.
    /// </summary>
    static long lastShow = 0;

    private void Awake()
    {
        // Keeps only the first component as the static instance; any later one removes itself.
        if (instance != null)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }
    }

    private void Start()
    {
        interstitialAd = new InterstitialAd(Mimenia.SDK.Config.BundleManager.GoogleInterstitialId);
        SubscribeEvents();
        RequestAd();
        PlayerData.SerializationSubscribe<JsonObject>("iad", Serialize, Deserialize, false);
    }

    private void RequestAd()
    {
        this.StartCoroutine(RequestInterstialAd(), ref adRequestRoutine);
    }

    IEnumerator RequestInterstialAd()
    {
        // Each load waits five seconds before the ad request is sent.
        yield return new WaitForSeconds(5f);
        interstitialAd.LoadAd(CreateAdRequest());
    }

    private AdRequest CreateAdRequest()
    {
        AdRequest.Builder builder = new AdRequest.Builder();
        string[] keywords = Mimenia.SDK.Config.BundleManager.AdsKeywords;
        // A null keyword list builds a request with no keywords; otherwise keywords are added from
        // last to first.
        if (keywords != null)
        {
            for (int i = keywords.Length - 1; i >= 0; i--)
            {
                builder.AddKeyword(keywords[i]);
            }
        }
        return builder.Build();
    }

    /// <summary>
    /// UnsubscribeEvents must detach exactly these handlers, so any window added here needs the
    /// matching removal there.
    /// </summary>
    private void SubscribeEvents()
    {
        GUIElement<WindowBase>.GetElement<UIOrdersInterface>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UISuperFriendly>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UILevelUpInterface>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UISettingsInterface>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UIBank>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UIFeedAnimalInterface>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UIFactory>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UIStorage>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UINewFestivalInterface>().OnThisClosed += ShowAd;
        GUIElement<WindowBase>.GetElement<UILootbox>().OnThisClosed += ShowAd;
        interstitialAd.OnAdLoaded += OnInterstitialAdLoaded;
        interstitialAd.OnAdFailedToLoad += OnAdFailedLoaded;
        interstitialAd.OnAdOpening += OnAdOpening;
        interstitialAd.OnAdClosed += OnAdClosed;
        interstitialAd.OnAdLeavingApplication += OnAdLeavingApplication;
    }

    private void UnsubscribeEvents()
    {
        GUIElement<WindowBase>.GetElement<UIOrdersInterface>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UISuperFriendly>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UILevelUpInterface>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UISettingsInterface>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UIBank>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UIFeedAnimalInterface>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UIFactory>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UIStorage>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UINewFestivalInterface>().OnThisClosed -= ShowAd;
        GUIElement<WindowBase>.GetElement<UILootbox>().OnThisClosed -= ShowAd;
        interstitialAd.OnAdLoaded -= OnInterstitialAdLoaded;
        interstitialAd.OnAdFailedToLoad -= OnAdFailedLoaded;
        interstitialAd.OnAdOpening -= OnAdOpening;
        interstitialAd.OnAdClosed -= OnAdClosed;
        interstitialAd.OnAdLeavingApplication -= OnAdLeavingApplication;
    }

    /// <summary>
    /// Only a failed load, an opening or leaving the app reach HandleShowResult; the loaded and
    /// closed events do nothing.
    /// </summary>
    void OnInterstitialAdLoaded(object sender, EventArgs args) { }
    void OnAdFailedLoaded(object sender, EventArgs args) { HandleShowResult(false); }
    void OnAdOpening(object sender, EventArgs args) { HandleShowResult(true); }
    void OnAdClosed(object sender, EventArgs args) { }
    void OnAdLeavingApplication(object sender, EventArgs args) { HandleShowResult(false); }

    public static void ShowAd()
    {
        // A refused show still goes through HandleShowResult(false), which queues a fresh load.
        if (IsInterstialAdReady())
        {
            instance.interstitialAd.Show();
        }
        else
        {
            instance.HandleShowResult(false);
        }
    }

    public static bool IsInterstialAdReady()
    {
        // Checks run in order and the first failing one returns false, so a null instance or
        // player is caught before later lines use it.
        if (instance == null) return false;
        if (Player.Current == null) return false;
        if (!Player.Active.IsCurrent()) return false;
        if (Player.Current.level < instance.minLevel) return false;
        if (!instance.interstitialAd.IsLoaded()) return false;
        // Showing stays blocked until the time strictly passes lastShow plus the cooldown; with
        // lastShow 1000 and a cooldown of 300, the check fails at 1300 and passes at 1301.
        if (lastShow + instance.CoolDownTime >= Clocks.time) return false;
        return true;
    }

    void HandleShowResult(bool isOk)
    {
        // Only an opened ad restarts the cooldown; failures leave lastShow unchanged.
        if (isOk)
        {
            lastShow = Clocks.time;
            Debug.Log("next availiable after " + CoolDownTime);
        }
        // Every result, success or failure, queues the next load.
        RequestAd();
    }

    private void OnDestroy()
    {
        // A second component removed in Awake never made its ad nor subscribed.
        if (interstitialAd == null) return;
        interstitialAd.Destroy();
        UnsubscribeEvents();
    }

    JsonObject Serialize(Player _player)
    {
        var obj = new JsonObject();
        obj.Add("last", lastShow);
        return obj;
    }

    void Deserialize(Player _player, JsonObject _data)
    {
        // Starts from the current time, so missing data or an exception while reading begins a
        // full cooldown from now.
        lastShow = Clocks.time;
        try
        {
            if (_data != null && _data.ContainsKey("last"))
            {
                lastShow = _data.Get<long>("last", Clocks.time);
            }
        }
        catch (Exception) { }
    }
}
