/*
 * Removes the owner's targets, either instantly or after a squash-and-shrink animation. Begin
 * snapshots both target lists, collects the transforms to animate and starts a coroutine on the
 * current player that staggers one scale tween per object, then destroys the snapshot.
 * FirstTargetOnly limits this to the first usable entity target, or else the first usable UI
 * target.
 */
using Mimenia.SDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Object = UnityEngine.Object;

public class TutorialActionDestroy : TutorialAction {
    public const string Name = "Entities/Destroy";

    public bool FirstTargetOnly = true, WaitForAnimation, UseAnimation = true, UsePuffEffect;

    /// <summary>
    /// Snapshots taken in Begin, so DestroyTargets removes exactly what was targeted then, even if
    /// the lists change during the animation; both are set to null after destruction.
    /// </summary>
    private EntityBase[] startTargets;

    private GameObject[] startUITarget;

    protected override void Begin() {
        startTargets = Owner.Targets.ToArray();
        startUITarget = Owner.UITargets.ToArray();
        if (UseAnimation == false) {
            DestroyTargets();
            Complete();
            return;
        }

        var entList = new List<Transform>(Owner.Targets.Count + Owner.UITargets.Count);

        foreach (var target in Owner.Targets) {
            if (target == null || target.ViewObject == null) {
                continue;
            }
            entList.Add(target.ViewObjectTransform);
            if (FirstTargetOnly) {
                break;
            }
        }

        // UI targets are only consulted when FirstTargetOnly is off or no entity target had a
        // view; RectTransform objects are skipped here and in DestroyTargets.
        if (FirstTargetOnly == false || entList.Count == 0) {
            foreach (var target in Owner.UITargets) {
                if (target == null || target.transform is RectTransform) {
                    continue;
                }
                entList.Add(target.transform);
                if (FirstTargetOnly) {
                    break;
                }
            }
        }

        if (entList.Count >= 0) {
            Player.Current.StartCoroutine(routine(entList));
            // Without WaitForAnimation the step finishes now, while the coroutine keeps animating
            // and destroying in the background.
            if(WaitForAnimation == false) {
                Complete();
            }
        }else {
            Complete();
        }
    }

    /// <summary>
    /// With three objects the tweens start about 0.1 s apart, and destruction follows 0.3 + 0.4 =
    /// 0.7 s after the first, around when the last 0.5 s tween, begun at 0.2 s, ends.
    /// </summary>
    IEnumerator routine(List<Transform> _targets) {
        yield return null;
        foreach (var target in _targets) {
            StartCoroutine(KillIt(target));
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.4f);
        DestroyTargets();
        Complete();
    }

    IEnumerator KillIt(Transform _target) {
        yield return null;

        // xRot carries the sign of the current x scale into every keyframe, so a mirrored object
        // keeps its facing while it squashes; the final keyframe is zero scale.
        var xRot = _target.localScale.x > 0 ? 1 : -1;
        // The position is captured now and used for the optional puff 0.5 s later, when the tween
        // has run its length.
        var pos = _target.position;
        TweenScaleMulti.Begin(_target.gameObject, 0.5f, _target.localScale, new Vector3[] {
            new Vector3(xRot, 1, 1),
            new Vector3(xRot * 1.2f, 0.9f, 1.2f),
            new Vector3(xRot * 1.15f, 0.95f, 1.15f),
            new Vector3(xRot * 1.1f, 1.1f, 1.1f),
            new Vector3(xRot, 1, 1),
            Vector3.zero
        });
        if(UsePuffEffect) {
            yield return new WaitForSeconds(0.5f);
            ClickerObjectBase.PlayPuff(pos);
        }
    }

    private void DestroyTargets() {
        var firstDestroyed = false;
        foreach (var target in startTargets) {
            if (target == null) {
                continue;
            }
            target.Destroy(false, true);
            if (FirstTargetOnly) {
                firstDestroyed = true;
                break;
            }
        }

        if (firstDestroyed == false) {
            foreach (var target in startUITarget) {
                if (target == null || target.transform is RectTransform) {
                    continue;
                }
                Object.Destroy(target);
                if (FirstTargetOnly) {
                    break;
                }
            }
        }

        startTargets = null;
        startUITarget = null;
    }
}
