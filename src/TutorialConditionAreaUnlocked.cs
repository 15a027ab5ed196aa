/*
 * Completes a tutorial condition when the area numbered AreaIndex is unlocked, either already at
 * Begin or later through the global unlock event.
 */
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialConditionAreaUnlocked : TutorialCondition
{
    public const string Name = "Conditions/AreaUnlocked";
    public int AreaIndex = -1;

    protected override void Begin()
    {
        // Checking the current state first lets an area unlocked before Begin complete at once.
        if (AreaManager.GetUnlocked(AreaIndex))
        { Complete(); }
        else
        { Area.OnGlobalUnlocked += CheckUnlocked; }
    }

    protected override void End()
    {
        Area.OnGlobalUnlocked -= CheckUnlocked;
    }

    private void CheckUnlocked(Area _area, bool _b)
    {
        // Only unlock events with a true flag for the matching index count.
        if (_b && _area.Index == AreaIndex)
        { Complete(); }
    }
}
