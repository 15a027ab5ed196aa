/*
 * Opens the festival fireworks singleton and completes immediately, without waiting for them to
 * finish.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionPlayFireworks : TutorialAction {
    public const string Name = "Visual/Fireworks";

    protected override void Begin() {
        FestivalFireworks.Instance.Open();
        Complete();
    }
}
