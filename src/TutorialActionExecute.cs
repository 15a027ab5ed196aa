/*
 * Calls Execute on the assigned Action, then completes the step immediately.
 */
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;
using System;

public class TutorialActionExecute : TutorialAction
{
    public Action Action;

    protected override void Begin()
    {
        Action.Execute();
        Complete();
    }
}
