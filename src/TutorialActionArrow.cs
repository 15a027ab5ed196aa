using Mimenia.SDK.Tutorial;
using UnityEngine;

/// <summary>
/// Shows the tutorial's pointer: an arrow over the first entity target, or a hand that moves from
/// the first UI target to the first entity target (drag it there). Completes at once; the pointer
/// stays until the tutorial hides it or shows another.
/// </summary>
public class TutorialActionArrow : TutorialAction
{
    public enum Mode
    {
        FirstEntity,
        UI2Entity
    }

    public Mode ArrowMode = Mode.FirstEntity;

    [Tooltip("Сторона цели, с которой показывается стрелка")]
    public Vector3 Side = Vector3.up;

    protected override void Begin()
    {
        if (ArrowMode == Mode.FirstEntity)
        {
            if (Targets.Count > 0) FloatingGUI.ArrowShow(Root, Targets[0], Side);
        }
        else if (UITargets.Count > 0 && Targets.Count > 0)
        {
            FloatingGUI.HandBegin(Root, UITargets[0].transform);
            FloatingGUI.HandAppend(Root, Targets[0], null, Side);
        }
        Complete();
    }
}
