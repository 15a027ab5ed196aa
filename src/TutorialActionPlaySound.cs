/*
 * Plays SoundName through AudioController and completes without waiting for playback. Autoname
 * builds the action label from the same name.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialActionPlaySound : TutorialAction {
    public const string Name = "Misc/PlaySound";

    public string SoundName;

    protected override string Autoname() {
        return "PlaySound: " + SoundName;
    }

    protected override void Begin() {
        AudioController.Play(SoundName);
        Complete();
    }
}
