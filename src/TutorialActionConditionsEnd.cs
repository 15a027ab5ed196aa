/*
 * Marks its owning tutorial as weak whenever that tutorial begins, and clears the flag and
 * completes at once when this action itself runs. The begin subscription follows the component's
 * enabled state.
 */
using Mimenia.SDK.Tutorial;

public class TutorialActionConditionsEnd : TutorialAction
{
    public const string Name = "Misc/ConditionsEnd";

    private void OnEnable()
    {
        Mimenia.SDK.Tutorial.Tutorials.OnBegin += OnBegin;

    }

    private void OnDisable()
    {
        Mimenia.SDK.Tutorial.Tutorials.OnBegin -= OnBegin;

    }

    private void OnBegin(Tutorial _tutorial, int _i)
    {
        if (ReferenceEquals(_tutorial, Owner))
        {
            _tutorial.IsWeak = true;

        }
    }

    protected override void Begin()
    {
        var _stage = Owner as Tutorial;
        if (_stage)
        {
            _stage.IsWeak = false;
        }
        Complete();
    }
}
