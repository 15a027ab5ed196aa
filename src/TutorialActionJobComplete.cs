/*
 * Runs every queued job of each entity target that has a job queue and, with CollectDrop, claims
 * all resulting drops before completing.
 */
using Mimenia.SDK;
using System;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;
using Object = UnityEngine.Object;

public class TutorialActionJobComplete : TutorialAction {
    public const string Name = "Entities/JobComplete";

    [Tooltip("Собрать ли полученные предметы сразу после завершения")]
    public bool CollectDrop = false;

    protected override void Begin() {
        foreach (var target in Owner.Targets) {
            var dataJobQ = target.GetData<ComponentJobQueueData>();
            if (dataJobQ == null) {
                continue;
            }
            if (dataJobQ.GotJob()) {
                // Loops until GotJob reports false, so the whole queue is worked off, not a single
                // job.
                while (dataJobQ.GotJob()) {
                    dataJobQ.DoCurrentJob();
                }
            }
            if (CollectDrop) {
                dataJobQ.ClaimDropAll();
            }
        }
        Complete();
    }
}
