/*
 * Completes a tutorial step when the owner's targets reach TargetState. The state is checked at
 * Begin and again whenever any target's state changes.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialConditionEntityState : TutorialCondition
{
    public const string Name = "Conditions/IsEntityState";

    public EntityState TargetState;
    public bool AnyIsFine = true;

    protected override void Begin()
    {
        if (CheckCondition())
        {
            Complete();
            return;
        }

        foreach (EntityBase target in Owner.Targets)
        {
            target.OnStateChangedEvent += ReCheck;
        }
    }

    protected override void End()
    {
        foreach (EntityBase target in Owner.Targets)
        {
            target.OnStateChangedEvent -= ReCheck;
        }
    }

    private void ReCheck(EntityBase _entityBase, EntityState _entityState)
    {
        if (CheckCondition())
        {
            Complete();
        }
    }

    /// <summary>
    /// With AnyIsFine, one matching target is enough; without it, every target must match. On an
    /// empty target list the loop does nothing, so the result is false with AnyIsFine and true
    /// without it.
    /// </summary>
    private bool CheckCondition()
    {
        foreach (EntityBase target in Owner.Targets)
        {
            if (target.CurrentEntityState == TargetState)
            {
                if (AnyIsFine)
                {
                    return true;
                }
            }
            else
            {
                if(!AnyIsFine)
                {
                    return false;
                }
            }
        }

        return !AnyIsFine;
    }
}
