/*
 * Copies IsWeak onto the owning tutorial and completes. The default true marks the owner weak;
 * false clears the owner's flag.
 */
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

/// <summary>
/// Слабые туториалы не препятствуют сохранению игры.
/// </summary>
public class TutorialActionSetWeak : TutorialAction {
    public const string Name = "Misc/SetWeak";
    public const string Description = "Слабые туториалы не препятствуют сохранению игры.";

    public bool IsWeak = true;

    protected override void Begin() {
        Owner.IsWeak = IsWeak;
        Complete();
    }
}
