/*
 * Shows the achievement window. On open it builds an info entry for each achievement, sorts them
 * and hands them to a pooled scroll panel. It also writes a done/total level count. The panel
 * raises show and hide events for the line views it puts on screen. allAchievments follows those
 * events, so GetLine can only find lines that are currently visible. isLoading is set when a load
 * starts and cleared one frame after the panel is filled. Opening is refused while the player is
 * below the achievements' appear level.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIAchievementInterface : Mimenia.SDK.GUI.WindowBase
{
    /// <summary>
    /// Holds the line views the pooled panel currently shows. OnItemShow adds to it, OnItemHide
    /// removes from it, and it is cleared on reload and on close.
    /// </summary>
    private List<AchievementLine> allAchievments = new List<AchievementLine>();

    [SerializeField] private Button closeButton;
    [SerializeField] private Text doneCount;
    public PooledScrollPanel achievementsPool;

    private static UIAchievementInterface instance;

    private List<Achievement> achievmentsList => AchievementManager.Instance.Achivements;

    /// <summary>
    /// Searches only the visible lines. Without _autoScroll, an achievement that is off screen
    /// gives null. With it, the panel scrolls to the matching sorted entry and the search runs
    /// again, which finds the line only if scrolling raised OnItemShow for it.
    /// </summary>
    public AchievementLine GetLine(Achievement _achievement, bool _autoScroll = false)
    {
        foreach (var ach in allAchievments)
            if (ach.myAchieve == _achievement)
                return ach;

        if (!_autoScroll)
            return null;

        achievementsPool.ScrollTo(sortedList.Find(t => t.Achievement == _achievement));

        foreach (var ach in allAchievments)
            if (ach.myAchieve == _achievement)
                return ach;

        return null;
    }

    private void ShowAll()
    {
        isLoading = true;

        allAchievments.Clear();

        // Stops a load still running from an earlier ShowAll, so two loads never fill the panel at
        // once.
        StopAllCoroutines();

        StartCoroutine(LoadItemCoroutine());
    }

    List<AchievementLine.Info> sortedList;
    IEnumerator LoadItemCoroutine()
    {
        doneCount.text = String.Empty;

        int done = 0;
        int total = 0;

        sortedList = new List<AchievementLine.Info>(achievmentsList.Count);
        foreach (var _achievement in achievmentsList)
        {
            // ShowAll is handed to each entry as a callback, so an entry can request a full reload
            // of the list.
            sortedList.Add(new AchievementLine.Info(_achievement, ShowAll));

            // An achievement whose reward is taken counts all its levels; otherwise only its
            // current level counts. For example, 3 levels at level 2 with no reward taken adds 2
            // to done and 3 to total.
            done += _achievement.RewardDone ? _achievement.levels.Count : _achievement.level;
            total += _achievement.levels.Count;
        }

        // GetLine later searches this same sorted list to pick the scroll target.
        sortedList.Sort((_l, _r) => Achievement.compare(_l.Achievement, _r.Achievement));

        achievementsPool.Set(sortedList, true);

        doneCount.text = done + "/" + total;

        // Waits one frame after filling the panel before the loading flag is cleared.
        yield return null;

        StopAllCoroutines();

        LoadAll();
    }

    private void OnItemHide(IPooledScrollPanelItem _pooledScrollPanelItem)
    {
        allAchievments.Remove((AchievementLine) _pooledScrollPanelItem);
    }

    private void OnItemShow(IPooledScrollPanelItem _pooledScrollPanelItem)
    {
        allAchievments.Add((AchievementLine) _pooledScrollPanelItem);
    }

    private void LoadAll()
    {
        isLoading = false;
    }

    /// <summary>
    /// Collects the indices of achievements that are done, have no reward taken and are below their
    /// last level. It writes the sum of levels over three per achievement, so levels 1, 2, 0 and 3
    /// give "6/12".
    /// </summary>
    private List<int> FirstDone()
    {
        int total = 0;

        List<int> list = new List<int>();

        foreach (var a in achievmentsList)
        {
            total += a.level;
            if (a.done && !a.RewardDone && a.level < a.levels.Count)
                list.Add(achievmentsList.IndexOf(a));
        }
        doneCount.text = total + "/" + (achievmentsList.Count * 3);
        return list;
    }

    IEnumerator UpdateScroll(RectTransform rect)
    {
        // The step per 0.05 s tick depends on the remaining distance, so 500 units to go moves 83
        // per tick. The loop only moves upward, while currentX is below newval.
        float duration = AnimationDurationByCount(Mathf.Abs(currentX - newval));
        Debug.Log(duration);

        while (currentX < newval)
        {
            currentX += duration;
            rect.localPosition = new Vector3(0, currentX, 0);
            if (currentX >= newval)
                StopAllCoroutines();
            yield return new WaitForSeconds(0.05f);
        }
    }

    float currentX;
    float newval;

    /// <summary>
    /// Three bands: a distance under 200 gives 42, under 800 gives 83, and anything larger gives
    /// 124.
    /// </summary>
    float AnimationDurationByCount(float countToUpdate)
    {
        if (countToUpdate < 200)
            return 42;
        else if (countToUpdate < 800)
            return 83;
        else return 124;
    }

    void CloseWindow() => Close();

    protected override void Awake()
    {
        instance = this;

        closeButton.onClick.AddListener(CloseWindow);

        // The pool events are hooked before base.Awake runs, so any item shown from then on
        // reaches allAchievments.
        achievementsPool.OnItemShow += OnItemShow;
        achievementsPool.OnItemHide += OnItemHide;

        base.Awake();
    }

    /// <summary>
    /// Opens when the player's level is at least appearLevel. Otherwise it shows floating text with
    /// the required level and refuses to open.
    /// </summary>
    protected override bool TryOpen()
    {
        int appearLevel = Mimenia.SDK.Player.Current.Achievements.appearLevel;

        if (Mimenia.SDK.Player.Current.level >= appearLevel)
            return true;

        SoaringText.instance.Init(appearLevel, 1);

        return false;
    }

    public override void OnOpen()
    {
        instance.gameObject.SetActive(true);
        instance.ShowAll();
    }

    public override void OnClose() => allAchievments.Clear();
}
