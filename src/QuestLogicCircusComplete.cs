/*
 * A quest objective that finishes once the circus reports that all its tasks are complete. OnStart
 * completes at once if that is already true. Otherwise it listens for task completions, updates
 * progress on each one, and stops listening on completion or in OnEnd.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Quests;

public class QuestLogicCircusComplete : QuestLogic {

    public const string Name = "Quests/EntityCircus/CompleteTasks";

    /// <summary>
    /// Only the displayed target. Completion follows IsAllComplete, not this number.
    /// </summary>
    public int NumberComplete = 5;

    protected override void OnStart() {
        EntityCircus circus = Player.Current.Entities.GetEntity<EntityCircus>();
        if (circus.IsAllComplete)
            Complete();
        else
            circus.OnTaskComplete += CheckComplete;
    }

    void CheckComplete(EntityCircus _circus, QuestInfo _questInfo) {
        onProgressUpdate.Execute();
        if (_circus.IsAllComplete) {
            _circus.OnTaskComplete -= CheckComplete;
            Complete();
        }
    }
    protected override void OnEnd() {
        EntityCircus circus = Player.Current.Entities.GetEntity<EntityCircus>();
        if (circus != null)
            circus.OnTaskComplete -= CheckComplete;
    }

    public override QuestActions.Objective GetObjectivesInfo() {

        EntityCircus circus = Player.Current.Entities.GetEntity<EntityCircus>();


        // The count is capped, so with the default 5 and 7 tasks done the objective shows 5 of 5.
        return new QuestActions.Objective(this, "QuestCircusComplete".Localize(), circus.EntityData.icon, Mathf.Min(circus.TasksComplete, NumberComplete), NumberComplete);
    }

    public override void Show() {
        ShowObject(Player.Current.Entities.GetEntity<EntityCircus>());
    }
}
