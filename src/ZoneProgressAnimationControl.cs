/*
 * Keeps one progress marker per zone whose unlock timer is running. Markers are created and
 * removed as timer and unlock events arrive. All three events route to UpdateAreaAnimation, which
 * compares the timer state with the dictionary and fixes any mismatch.
 */
using System.Collections.Generic;
using Mimenia.SDK.Tools;
using UnityEngine;

/// <summary>
/// Визуальный показатель прогресса перезарядки зон
/// </summary>
public class ZoneProgressAnimationControl : MonoBehaviour
{
    [SerializeField] private ZoneProgressAnimation animationPrefab;
    private Dictionary<int, ZoneProgressAnimation> animatedAreas = new Dictionary<int, ZoneProgressAnimation>(4);

    private void OnEnable()
    {
        Area.OnTimerBegin += OnTimerBegin;
        Area.OnTimerEnd += OnTimerEnd;
        Area.OnGlobalUnlocked += OnUnlocked;
        // Zones already counting down when the component is enabled get markers without waiting
        // for an event.
        foreach (var area in AreaManager.instance.AreasInProgress)
        {
            OnTimerBegin(area);
        }
    }

    private void OnDisable()
    {
        Area.OnTimerBegin -= OnTimerBegin;
        Area.OnTimerEnd -= OnTimerEnd;
        Area.OnGlobalUnlocked -= OnUnlocked;
        foreach (var animation in animatedAreas)
        {
            // Disabling destroys markers directly and bypasses DestroyAnimated.
            Destroy(animation.Value.gameObject);
        }
        animatedAreas.Clear();
    }

    private void OnUnlocked(Area _area, bool _isUnlocked)
    {
        UpdateAreaAnimation(_area);
    }

    private void OnTimerEnd(Area _area)
    {
        UpdateAreaAnimation(_area);
    }

    private void OnTimerBegin(Area _area)
    {
        UpdateAreaAnimation(_area);
    }

    private void UpdateAreaAnimation(Area _area)
    {
        // The timer counts as running only when a finish time is set and not yet reached. A finish
        // time of 0 counts as stopped.
        var isTimerPlayed = _area.UnlockFinishTime > 0 && Clocks.time < _area.UnlockFinishTime;
        var isExisted = animatedAreas.ContainsKey(_area.Index);
        // When the state already matches there is nothing to do, so a repeated event never adds a
        // second marker or removes a missing one.
        if (isTimerPlayed == isExisted) return;
        if (!isTimerPlayed)
        {
            animatedAreas[_area.Index].DestroyAnimated();
            animatedAreas.Remove(_area.Index);
            return;
        }

        var animation = Object.Instantiate(animationPrefab.gameObject).GetComponent<ZoneProgressAnimation>();
        animation.transform.SetParent(transform, false);
        animation.Init(_area);
        animatedAreas.Add(_area.Index, animation);
    }
}
