/*
 * Completes a tutorial step at Begin only if the number of targets passes the comparison. There is
 * no later recheck, so a failing count leaves the step with nothing here to complete it.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;

public class TutorialConditionTargetNumber : TutorialCondition
{
    public const string Name = "Conditions/TargetCount";

    public enum Kind
    {
        Less,
        More,
        Equal,
        LessEqual,
        MoreEqual
    }

    public bool CountTargets = true;

    public bool CountUITargets = false;

    public int Value;

    public Kind CheckType = Kind.Equal;

    protected override void Begin()
    {
        if(CheckCondition())
        {
            Complete();
        }
    }

    /// <summary>
    /// Sums the lists that the flags select. Example: 2 targets and 1 UI target with both flags set
    /// give 3, which passes MoreEqual 3 but not More 3. An unknown Kind yields false.
    /// </summary>
    private bool CheckCondition()
    {
        int actual = 0;

        if(CountTargets)
        {
            actual += Targets.Count;
        }

        if(CountUITargets)
        {
            actual += UITargets.Count;
        }

        switch(CheckType)
        {
            case Kind.Equal:
                return actual == Value;

            case Kind.Less:
                return actual < Value;

            case Kind.LessEqual:
                return actual <= Value;

            case Kind.More:
                return actual > Value;

            case Kind.MoreEqual:
                return actual >= Value;
        }

        return false;
    }
}
