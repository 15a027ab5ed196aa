/*
 * Shows or hides the floating GUI for the root according to IsVisible, then completes at once.
 */
using Mimenia.SDK.Tutorial;

public class QuestActionsArrowsEnable : TutorialAction
{
    public const string Name = "Misc/ArrowsEnable";

    public bool IsVisible = true;

    protected override void Begin()
    {
        FloatingGUI.SetVisible(Root, IsVisible);
        Complete();
    }
}
