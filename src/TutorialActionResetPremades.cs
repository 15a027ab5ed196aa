/*
 * For every premade quest in the assigned task data, clears the current player's completion flag
 * by ComplexID, then completes. Data must be assigned before Begin runs.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionResetPremades : TutorialAction {
    public const string Name = "Misc/ResetPremades";

    public TaskData Data;

    protected override void Begin() {
        foreach (var premadeQuest in Data.PremadeQuests) {
            Player.Current.Tasks.ResetCompletionFlag(premadeQuest.ComplexID);
        }
        
        Complete();
    }
}
