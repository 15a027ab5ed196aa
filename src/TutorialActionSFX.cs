/*
 * Plays Sound through AudioController and completes without waiting. Unlike the PlaySound action,
 * it overrides no Autoname.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionSFX : TutorialAction {
    public const string Name = "Misc/SFX";

    public string Sound = string.Empty;

    protected override void Begin() {
        AudioController.Play(Sound);
        Complete();
    }
}
