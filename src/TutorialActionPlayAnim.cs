/*
 * Drives the first Animator under every entity and UI target with the name in AnimationName, then
 * completes. Mode picks the use: play a state on layer 0, fire a trigger, or set a bool or float
 * parameter from IsEnabled or Value.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Object = UnityEngine.Object;

public class TutorialActionPlayAnim : TutorialAction {

    public enum Mode {
        Animation, Trigger, Bool, Float
    }

    public const string Name = "Visual/PlayAnim";

    public Mode UsageMode;

    [ConditionVisible("UsageMode", "Float")]
    public float Value;

    public string AnimationName = "idle";

    [ConditionVisible("UsageMode", "Bool")]
    public bool IsEnabled = true;

    /// <summary>
    /// Labels the step with its animation name.
    /// </summary>
    protected override string Autoname() {
        return "PlayAnim: " + AnimationName;
    }

    protected override void Begin() {
        foreach (var target in Owner.Targets) {
            PlayOn(target.ViewGameObject);
        }
        foreach (var target in Owner.UITargets) {
            PlayOn(target);
        }
        Complete();
    }

    void PlayOn(GameObject _target) {
        // Null targets are skipped silently; a target without an Animator only logs a warning.
        if (_target == null) {
            return;
        }
        var anim = _target.GetComponentInChildren<Animator>();
        if (anim != null) {
            // The name is hashed once and serves as a state id or a parameter id, depending on the
            // mode.
            var animId = Animator.StringToHash(AnimationName);
            switch(UsageMode) {
                case Mode.Animation:
                    // Only a state on layer 0 is checked and played; an unknown name logs a
                    // warning instead.
                    if (anim.HasState(0, animId)) {
                        anim.Play(animId);
                    } else {
                        Debug.LogWarning("Object " + _target.name + " does not have animaion with name " + AnimationName);
                    }
                    break;
                case Mode.Trigger:
                    anim.SetTrigger(animId);
                    break;
                case Mode.Bool:
                    anim.SetBool(animId, IsEnabled);
                    break;
                case Mode.Float:
                    anim.SetFloat(animId, Value);
                    break;
            }
        } else {
            Debug.LogWarning("Object " + _target.name + " does not have MechAnim/Spine animator components!");
        }
    }
}
