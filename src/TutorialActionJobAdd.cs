/*
 * Gives each entity target that has a job queue the configured job and, with InstantFinished, runs
 * its queue until no current job remains. Sound is force-muted for the whole pass and released
 * before the step completes.
 */
using Mimenia.SDK;
using UnityEngine;
using Mimenia.SDK.Tutorial;
using Mimenia.SDK.Entities;

public class TutorialActionJobAdd : TutorialAction {
    public const string Name = "Entities/JobAdd";

    [Tooltip("Если true, то работа будет добавлена только производствам без работы и дропа.")]
    public bool FreeOnly = true;

    [Tooltip("Если true, то завершит все выполнеямые работы у сущностей. Совсем все.")]
    public bool InstantFinished = true;

    [Tooltip("Работа, добавляемая на выполнение. Для прикола можно поставить выращивать морковь на лимонном дереве. Можно не указывать.")]
    public ItemData Job;

    protected override void Begin() {
        SoundManager.ForceMute(true);
        // With neither a job nor instant finishing there is nothing to do.
        if (Job != null || InstantFinished) {
            foreach (var target in Owner.Targets) {
                var dataJobQ = target.GetData<ComponentJobQueueData>();
                if (dataJobQ == null) {
                    continue;
                }
                // Builders never receive the new job but are still drained below.
                if (target is EntityBuilder == false) {
                    if (Job != null) {
                        // && binds tighter than ||, so with FreeOnly the queue must have neither a
                        // job nor a drop.
                        if (FreeOnly == false || dataJobQ.GotJob() == false && dataJobQ.GotDrop() == false) {
                            var newJob = dataJobQ.AddJob(Job);
                            // A null result is logged with the names of all owner targets, and the
                            // loop continues.
                            if (newJob == null) {
                                var err = "Error adding job for object " + target.name + " at " + Owner + ", " + Root + ". Full list: ";
                                for (var i = 0; i < Owner.Targets.Count; i++) {
                                    if (i > 0) {
                                        err += ", ";
                                    }
                                    err += Owner.Targets[i].name;
                                }
                                Debug.LogError(err);
                            }
                        }
                    }
                }
                if (InstantFinished) {
                    // This drains every queued job, not just the one added here.
                    while (dataJobQ.GetCurrentJob() != null) {
                        dataJobQ.DoCurrentJob();
                    }
                }
            }
        }
        SoundManager.ForceMute(false);
        Complete();
    }
}
