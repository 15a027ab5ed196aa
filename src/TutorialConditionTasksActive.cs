/*
 * Completes a tutorial step when the number of the player's active quests that match TaskID passes
 * the comparison against value. It checks at Begin and, if the comparison fails, again on every
 * Tasks.OnUpdate until End removes the handler.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;

public class TutorialConditionTasksActive : TutorialCondition
{
    public const string Name = "Conditions/TasksActive";

    private enum Kind
    {
        Less,
        More,
        Equal,
        LessEqual,
        MoreEqual
    }

    [SerializeField]
    [Id(typeof(TaskDatabase))]
    private int TaskID = -1;

    [SerializeField]
    private int value = 0;

    [SerializeField]
    private Kind checkType = Kind.Equal;

    protected override void Begin()
    {
        if(CheckComplete())
        {
            this.Complete();
            return;
        }
        Player.Current.Tasks.OnUpdate += TasksChanged;
    }

    protected override void End()
    {
        Player.Current.Tasks.OnUpdate -= TasksChanged;
    }

    private void TasksChanged()
    {
        if(CheckComplete())
        {
            this.Complete();
        }
    }

    private bool CheckComplete()
    {
        // Example: TaskID -1 counts every active quest, so with three active quests Less 5 passes
        // and Equal 0 does not. The default of Equal with value 0 waits until no matching quest is
        // active.
        int count = Player.Current.Tasks.ActiveQuests.FindAll(SelectCondition).Count;

        switch(checkType)
        {
            case Kind.Equal:
                return count == value;

            case Kind.Less:
                return count < value;

            case Kind.LessEqual:
                return count <= value;

            case Kind.More:
                return count > value;

            case Kind.MoreEqual:
                return count >= value;
        }

        return false;
    }

    private bool SelectCondition(QuestInfo _questInfo)
    {
        return TaskID < 0 || _questInfo.OwnerID == TaskID;
    }
}
