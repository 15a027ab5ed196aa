/*
 * Hands each entity target's job queue data to DoSpeedup, one target at a time, then completes the
 * step immediately.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Object = UnityEngine.Object;

public class TutorialActionPartialSpeedup : TutorialAction {
    public const string Name = "Entities/SpeedupPartial";

    protected override void Begin() {
        foreach (var target in Owner.Targets) {
            DoSpeedup(target.GetData<ComponentJobQueueData>());
        }
        Complete();
    }

    public static void DoSpeedup(ComponentJobQueueData _job) {
    }
}
