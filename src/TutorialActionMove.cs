/*
 * Sends units found under the owner's targets to a point, either moving there or wandering inside
 * an area around it. Each unit with a started move is subscribed to OnStop and kept in waitList.
 * StopChecker removes it, notifies entities that react to tutorial moves, and completes the step
 * when the list empties. Without WaitForComplete the step finishes right after dispatch.
 */
using Mimenia.SDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Object = UnityEngine.Object;

public class TutorialActionMove : TutorialAction {

    public const string Name = "Visual/MoveUnit";

    [VectorPositioner]
    public Vector3 Target;

    [Tooltip("Размер зоны в точке назначения, в пределах которой Юнит будет перемещаться. Если оставить ноль - будет стоять на месте.")]
    public Vector2 AreaSize = Vector3.zero;

    [Tooltip("Перемещать лишь первую найденную цель")]
    public bool FirstTargetOnly = true;

    [Tooltip("Ждать ли пока Юнит дойдет до точки.")]
    public bool WaitForComplete = true;

    private List<Unit> waitList = new List<Unit>();

    protected override void Begin() {
        waitList.Clear();

        foreach (var target in Owner.Targets) {
            var reactor = target as TutorialActionMoveReactor;
            if (reactor != null) {
                reactor.TutorialMoveBegin();
            }
            // FirstTargetOnly stops at the first object that has a Unit, even if its move failed.
            if (Move(target.ViewGameObject) && FirstTargetOnly) {
                TryComplete();
                return;
            }
        }
        foreach (var target in Owner.UITargets) {
            if (Move(target) && FirstTargetOnly) {
                TryComplete();
                return;
            }
        }
        TryComplete();
    }

    void TryComplete() {
        // An empty waitList means every started move already stopped or failed, so there is
        // nothing left to wait for.
        if (WaitForComplete == false || waitList.Count == 0) {
            Complete();
        }
    }

    private bool Move(GameObject _object) {
        if (_object == null) {
            return false;
        }
        var unit = _object.GetComponentInChildren<Unit>();
        if (unit == null) {
            return false;
        }
        unit.OnStop += StopChecker;
        waitList.Add(unit);

        var moveSuccess = true;

        // A zero area means a direct move. Its failure is reported at once through StopChecker
        // without completing, which leaves completion to TryComplete.
        if (AreaSize != Vector2.zero) {
            unit.MoveAroundGlobal(Target, AreaSize);
        } else {
            moveSuccess = unit.Move(Target);
        }
        if (!moveSuccess) {
            StopChecker(unit, false);
        }

        return true;
    }

    /// <summary>
    /// Юнит окончил движение
    /// </summary>
    void StopChecker(Unit _caller, bool _callComplete) {
        _caller.OnStop -= StopChecker;
        waitList.Remove(_caller);
        var ev = _caller.GetComponent<EntityView>();
        if (ev != null) {
            var reactor = ev.Entity as TutorialActionMoveReactor;
            if (reactor != null) {
                reactor.TutorialMoveEnd();
            }
        }

        if (waitList.Count == 0 && _callComplete) {
            Complete();
        }
    }

    /// <summary>
    /// Matches the OnStop signature; a real stop may complete the step.
    /// </summary>
    void StopChecker(Unit _caller) {
        StopChecker(_caller, true);
    }

}
