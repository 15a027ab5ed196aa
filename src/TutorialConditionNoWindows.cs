/*
 * Completes a tutorial step when GUIManager runs the call it queued with the three Ignore flags;
 * this condition subscribes to nothing itself.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;

public class TutorialConditionNoWindows : TutorialCondition
{
    public const string Name = "Conditions/NoWindowsOpened";

    public bool IgnoreDrag = true;

    public bool IgnorePopup = true;

    public bool IgnoreRestrictions = true;

    protected override void Begin()
    {
        GUIManager.Instance.CallInQueue(Complete, IgnoreDrag, IgnorePopup, IgnoreRestrictions);
    }
}
