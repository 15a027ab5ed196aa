/*
 * A tutorial step that sets the UI targets to one circus box: the first ready task, or failing
 * that the first task that is not complete.
 */
using Mimenia.SDK;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionCircusSelectBox : TutorialAction {

    public const string Name = "Behaviour/EntityCircus/SelectBox";
    public const string Description = "Выбирает ящик в цикре в UITargets";
    protected override void Begin() {
        EntityCircus circus = GetTarget<EntityCircus>();
        if (circus == null) {
            Debug.LogError("No circus selected");
            Complete();
            return;
        }
        Owner.UITargets.Clear();
        int readyToComplete = -1;
        int toComplete = -1;
        // The scan stops at the first ready task. For example, tasks [complete, open, ready] give
        // toComplete 1 and readyToComplete 2, so box 2 is chosen.
        for (int i = 0, count = circus.Tasks.Length; i < count; i++) {
            if (circus.Tasks[i].Ready) {
                readyToComplete = i;
                break;
            }
            if (toComplete < 0 && circus.Tasks[i].State != Mimenia.SDK.Quests.QuestState.Complete)
                toComplete = i;
        }
        EntityCircusView view = circus.GetViewComponent<EntityCircusView>();
        EntityCircusBox box = view.GetBox(readyToComplete >= 0 ? readyToComplete : toComplete);
        // If no box comes back, the targets stay cleared and the step still completes.
        if (box != null) {
            Owner.UITargets.Add(box.gameObject);
            GameCamera.UpdateRestrictions();
        }
        Complete();
    }
}
