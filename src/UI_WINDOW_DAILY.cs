/*
 * Runs the daily bonus window and its day cells. Open(EntityBase) accepts only an EntityDaily that
 * is neither broken nor locked. It picks a visual mode from the entity's subtype, stores the
 * entity and opens the window. OnOpen wires the buttons and starts LoadDays, which fills the list
 * with one cell per reward and then reveals the cells one by one, putting a shine on today's
 * uncollected cell. Closing removes the listeners, calls the entity's collect, drops the entity
 * and shows the vote interface.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Entities;
using UnityEngine.UI;
using Mimenia.SDK.GUI;

public class DayItemPrefab : GUIItem
{
    [SerializeField] protected Text countText;
    [SerializeField] private Image rewardImage;
    [SerializeField] private GameObject decor;
    [SerializeField] private Image tick;
    [SerializeField] private Image bg;
    [SerializeField] private Text dayText;
    [SerializeField] private GameObject activePanel;
    [SerializeField] private GameObject subscribtionIndicator;


    public int myDay;
    public Item myReward;

    /// <summary>
    /// day is zero-based and shown as day + 1. Decor appears on today and later days, while the
    /// sprite toggle is on for past days and today.
    /// </summary>
    private void Init(Item bonus, int day, int currentDay, bool _isCollected, bool _isBonus)
    {
        countText.text = bonus.Count.ToString();

        if (rewardImage != null)
            rewardImage.sprite = bonus.Data.icon;

        dayText.text = string.Format(Language.Get("stday"), day + 1);

        if (tick != null)
            tick.enabled = _isCollected;

        if (decor != null)
            decor.gameObject.SetActive(day >= currentDay);

        var toggle = bg.GetComponent<SpriteToggle>();
        if (toggle != null)
            toggle.Active = day <= currentDay;

        // The subscription indicator appears only on the current day, and only when the caller
        // flags it as a bonus.
        subscribtionIndicator.SetActive(_isBonus && day == currentDay);
    }

    /// <summary>
    /// LoadDays turns this off for every cell, then on again one cell at a time to animate the
    /// reveal.
    /// </summary>
    public bool Active
    {
        get => activePanel.activeSelf; set => activePanel.SetActive(value);
    }

    public void Show(int _dayItem, int _dayCurrent, Item _reward, bool _isCollected, bool _isBonus)
    {
        myReward = _reward;
        myDay = _dayItem;
        Init(_reward, _dayItem, _dayCurrent, _isCollected, _isBonus);
    }
}

public class UIDailyBonus : Mimenia.SDK.GUI.WindowBase
{
    [SerializeField] private GUIList daysList;
    [SerializeField] private DayItemPrefab finalDay;
    [SerializeField] private Button takeButton;
    [SerializeField] private Button closeButton;
    [SerializeField] private ParticleSystem shineEffect;
    [SerializeField] private ModeSwitcher modeSwitcher;
    EntityDaily entityDaily;

    public static UIDailyBonus Instance;

    /// <summary>
    /// The mode is set before the unlock check, so a locked entity still switches the mode. If the
    /// base Open fails, the stored entity is cleared, so a later OnOpen finds none.
    /// </summary>
    public override bool Open(EntityBase _entity)
    {
        EntityDaily entityDaily = _entity as EntityDaily;

        if (entityDaily == null || entityDaily.CurrentEntityState == EntityState.BROKEN)
            return false;

        if (entityDaily is EntitySubscribtion)
            modeSwitcher.SetMode("raven");
        else if (entityDaily is EntityDailyDefault)
            modeSwitcher.SetMode("statue");

        if (!entityDaily.IsUnlocked)
            return false;

        this.entityDaily = entityDaily;

        if (!Open(false))
        {
            this.entityDaily = null;

            return false;
        }

        return true;
    }

    protected override void Awake()
    {
        Instance = this;

        base.Awake();
    }

    public override void OnOpen()
    {
        // With no stored entity, for example when opened without Open(EntityBase), the window
        // closes right away.
        if (entityDaily == null)
        {
            this.Close();
            return;
        }

        // The take button appears only while the reward is uncollected. Both buttons just close
        // the window, and the collecting happens in OnClose.
        takeButton.gameObject.SetActive(!entityDaily.IsCollected);

        // Listeners are added on each open, and OnClose removes them all so they don't stack up.
        takeButton.onClick.AddListener(Close);
        closeButton.onClick.AddListener(Close);

        LoadData();

        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();

        StopAllCoroutines();

        takeButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();

        // Must run before entityDaily is cleared on the next line, because it calls the stored
        // entity.
        CollectAll();

        entityDaily = null;

        GetElement<UIVoteInterface>().ShowVoteInterface();
    }

    private void LoadData()
    {
        StopAllCoroutines();
        StartCoroutine(LoadDays(entityDaily.BonusList));
    }

    IEnumerator LoadDays(Item[] _rewards)
    {
        if (entityDaily == null)
        {
            Debug.LogError("EntityDaily is null");
            Close();
            yield break;
        }

        daysList.Clear();
        finalDay.gameObject.SetActive(false);
        shineEffect.Stop();

        DayItemPrefab[] allDays = new DayItemPrefab[_rewards.Length];

        int bonusPosition = entityDaily.BonusPosition;
        // This snapshot of the collected state drives the shine in the reveal loop.
        bool isCollected = entityDaily.IsCollected;

        for (int i = 0; i < _rewards.Length; i++)
        {
            var d = daysList.GetItem<DayItemPrefab>();

            d.gameObject.SetActive(true);

            allDays[i] = d;
            // A day counts as collected if it comes before bonusPosition, or sits at it once
            // collected. With bonusPosition 2 and nothing collected, days 0 and 1 get ticks and
            // day 2 does not.
            d.Show(i, bonusPosition, _rewards[i], i < bonusPosition || (i == bonusPosition && entityDaily.IsCollected), i == bonusPosition && entityDaily is EntitySubscribtion);
            d.Active = false;
        }

        for (int i = 0; i < allDays.Length; i++)
        {
            allDays[i].Active = true;

            if (i == bonusPosition && !isCollected)
            {
                var rt = allDays[i].GetComponent<RectTransform>();
                shineEffect.transform.position = rt.position;
                var shape = shineEffect.shape;
                // The shine shape scales against a 130-unit cell and is then doubled. A 260×130
                // cell gives a scale of (4, 2).
                shape.scale = new Vector3(rt.rect.size.x / 130f, rt.rect.size.y / 130f) * 2;
                shineEffect.Play();
            }

            // Each reveal is 0.05 s apart, so seven days take about 0.35 s.
            yield return new WaitForSeconds(0.05f);
        }

        yield return null;
    }

    private void CollectAll() => entityDaily.DoCollect();
}
