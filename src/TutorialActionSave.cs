/*
 * Saves the current player with the arguments true and false, then completes immediately.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionSave : TutorialAction {
    public const string Name = "Misc/SaveGame";

    protected override void Begin() {
        Player.Current.Save(true, false);
        Complete();
    }
}
