/*
 * Subscription offer window: TryOpen opens it only when the subscription good exists and the
 * player's subscription entity is active, then Init fills the bonus list, price text, mode and
 * timer. OnOpen and OnClose add and remove the button listeners, and OnClose also drops the timer
 * subscription Init adds. Bonus rows call ShowHint, and any left click after the first 0.1 seconds
 * hides the hint.
 */
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.Config;
using Mimenia.SDK.GUI;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Tools;
using static Mimenia.SDK.VIP;
using UnityEngine;
using UnityEngine.UI;

public class UISubscribe : WindowBase
{
    [SerializeField] private ModeSwitcher modeSwitcher;
    [SerializeField] private Button subscribeButton;
    [SerializeField] private Button unsubscribeButton;

    [SerializeField] private Text timeText;

    [SerializeField] private GUIList bonusItems;

    [SerializeField] private Animation hintAnimaion;
    [SerializeField] private Text hintText;
    [SerializeField] private Image unclickableBG;

    [SerializeField] private Text subscribeText;
    [SerializeField] private string subscribeTag;

    VirtualGood good;

    float openTime;

    protected override void Awake()
    {
        base.Awake();
        // Update ignores clicks before this moment, 0.1 seconds of real time after Awake; real
        // time keeps counting even when timeScale is zero.
        openTime = Time.realtimeSinceStartup + 0.1f;
    }

    private void Update()
    {
        // Each click starts HideHint, which only waits one frame when the hint is already hidden.
        if (Input.GetMouseButtonDown(0) && Time.realtimeSinceStartup > openTime)
            StartCoroutine(HideHint());
    }

    protected override bool TryOpen()
    {
        base.OnOpen();
        
        good = BankBundles.list.Find(vg => vg.Booster == BoosterType.Subscribtion);
        if (good == null) return false;
        
        EntitySubscribtion item = Player.Current.Entities.GetEntity<EntitySubscribtion>();
        if (item == null) return false;
        
        // An inactive subscription shows the floating text with its level and keeps the window
        // closed.
        if (!item.IsActive)
        {
            SoaringText.instance.Init(item.SubscribtionLevel);
            return false;
        }

        Init();

        return true;
    }

    public override void OnOpen()
    {
        base.OnOpen();
        subscribeButton.onClick.AddListener(Subscribe);
        unsubscribeButton.onClick.AddListener(Unsuscribe);
    }

    public override void OnClose()
    {
        base.OnClose();
        subscribeButton.onClick.RemoveAllListeners();
        unsubscribeButton.onClick.RemoveAllListeners();
        this.hintAnimaion.gameObject.SetActive(false);
        unclickableBG.enabled = false;
        Clocks.OnTick -= UpdateTimer;
    }

    private void Init()
    {
        // Numbers the bonus rows 0, 1, 2 and so on in list order.
        int index = 0;

        bonusItems.Clear();
        if (good.Booster != BoosterType.None)
        {
            var bonuses = VIP.GetBonuses(good.Booster);

            foreach (var bonus in bonuses)
            {
                var item = bonusItems.GetItem<UISubscribeItem>();
                item.index = index++;
                item.Init(bonus);
            }
        }

        // The price is passed to Language.Get as an argument for the tag's text.
        subscribeText.text = Language.Get(subscribeTag, good.PriceText);

        if (VIP.BoosterIsUnlocked(BoosterType.Subscribtion))
        {
            modeSwitcher.SetMode("active");
            timeText.text = Clocks.SecToTime(VIP.GetLeftTime(BoosterType.Subscribtion));

            // Removed again in OnClose; without that, the closed window's timer text would keep
            // being updated.
            Clocks.OnTick += UpdateTimer;
            // While active, the subscribe button appears only when VIP.NextPeriodUnavailable is
            // true.
            subscribeButton.gameObject.SetActive(VIP.NextPeriodUnavailable);
        }
        else
        {
            subscribeButton.gameObject.SetActive(true);
            // Inactive mode shows "over" when VIP reports insufficient funds, else "inactive".
            modeSwitcher.SetMode(VIP.Instance.UnsufficientFunds ? "over" : "inactive");
        }
    }

    void UpdateTimer()
    {
        timeText.text = Clocks.SecToTime(VIP.GetLeftTime(BoosterType.Subscribtion));
    }

    void Subscribe()
    {
        IAPWrapper.Purchase(good.ShopTag);
    }

    void Unsuscribe()
    {
        NativeTools.OpenURL(BundleManager.AppLink());
    }

    public void ShowHint(UISubscribeItem _parentItem, string _info)
    {
        unclickableBG.enabled = true;
        hintAnimaion.gameObject.SetActive(true);
        // The hint is reparented onto the tapped row and centred on it, and the unclickable
        // background is enabled along with it.
        hintAnimaion.transform.SetParent(_parentItem.transform);
        hintAnimaion.transform.localPosition = Vector3.zero;

        hintAnimaion.Play(SHOW_TRIGGER);

        hintText.text = _info;
    }

    public IEnumerator HideHint()
    {
        if (!hintAnimaion.gameObject.activeSelf)
            yield return null;
        else
        {
            hintAnimaion.Play(HIDE_TRIGGER);
            // Waits 0.1 seconds for the hide animation before disabling the hint and the
            // background.
            yield return new WaitForSeconds(0.1f);
            unclickableBG.enabled = false;
            hintAnimaion.gameObject.SetActive(false);
        }
    }
}
