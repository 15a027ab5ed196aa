/*
 * Sends units found under the owner's targets along a Bezier path. Each dispatched unit is
 * subscribed to OnStop and kept in waitList. The step completes when the last one stops, or right
 * after dispatch when WaitForComplete is off or no unit was found.
 */
using Mimenia.SDK;
using System;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Object = UnityEngine.Object;

public class TutorialActionMovePath : TutorialAction {
    public const string Name = "Visual/MoveUnitPath";
    public BezierPath Path;

    [Tooltip("Перемещать лишь первую найденную цель")]
    public bool FirstTargetOnly = true;

    [Tooltip("Ждать ли пока Юнит дойдет до точки.")]
    public bool WaitForComplete = true;

    private List<Unit> waitList = new List<Unit>();

    protected override void Begin() {
        // A missing path is logged, and the step ends without moving anything.
        if(Path == null) {
            Debug.LogError("Path not specified!");
            Complete();
            return;
        }
        waitList.Clear();
        foreach (var target in Owner.Targets) {
            // With FirstTargetOnly, the first object with a Unit is the only one moved; when
            // waiting, StopChecker completes the step later.
            if (Move(target.ViewGameObject) && FirstTargetOnly) {
                if(WaitForComplete == false) {
                    Complete();
                }
                return;
            }
        }
        foreach (var target in Owner.UITargets) {
            if (Move(target) && FirstTargetOnly) {
                if (WaitForComplete == false) {
                    Complete();
                }
                return;
            }
        }
        if (WaitForComplete == false || waitList.Count == 0) {
            Complete();
        }
    }

    private bool Move(GameObject _object) {
        var unit = _object.GetComponentInChildren<Unit>();
        if (unit == null) {
            return false;
        }
        unit.OnStop += StopChecker;
        waitList.Add(unit);

        unit.Move(Path);
        
        return true;
    }

    /// <summary>
    /// A unit still walking when the step is over (not waited for, or left early) no longer reports to it.
    /// </summary>
    protected override void End() {
        foreach (var unit in waitList) {
            unit.OnStop -= StopChecker;
        }
        waitList.Clear();
    }

    /// <summary>
    /// Юнит окончил движение
    /// </summary>
    void StopChecker(Unit _caller) {
        _caller.OnStop -= StopChecker;
        waitList.Remove(_caller);
        // Completes once the last dispatched unit has stopped.
        if (waitList.Count == 0) {
            Complete();
        }
    }
    
}
