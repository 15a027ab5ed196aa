/*
 * Completes a tutorial condition on the first camera click after Begin, subscribing to
 * GameCamera.OnClick until End.
 */
using Mimenia.SDK.Tutorial;

public class TutorialConditionAnyclick : TutorialCondition
{
    public const string Name = "Conditions/AnyClick";
    public const string Description = "Срабатывает при любом клике";

    protected override void Begin()
    {
        GameCamera.OnClick += OnClick;
    }

    private void OnClick(UnityEngine.Transform obj, bool _clicksEnabled)
    {
        // The clicked transform and the clicks-enabled flag are ignored, so any click completes.
        Complete();
    }

    protected override void End()
    {
        GameCamera.OnClick -= OnClick;
    }
}
