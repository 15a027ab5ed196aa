/*
 * Completes a tutorial step based on the job and drop state of the targets' job queues. Begin
 * gathers each target's ComponentJobQueueData and subscribes only to the events that can change a
 * checked state, then checks once. Every event leads back to the parameterless CheckConditions,
 * which counts the queues that match both settings. End unsubscribes and drops the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialConditionJobCheck : TutorialCondition
{
    public const string Name = "Conditions/JobCheck";
    public enum CheckType : byte
    {
        No = 0,
        Yes = 1,
        Any = 2
}

    public CheckType GotJob = CheckType.Yes;

    public CheckType GotDrop = CheckType.Any;

    public bool OneIsEnough = true;

    private List<ComponentJobQueueData> targetedJobs;

    protected override void Begin()
    {
        // Targets without a job queue are left out, so they neither pass nor block the all-targets
        // check.
        targetedJobs = new List<ComponentJobQueueData>(Owner.Targets.Count);

        foreach (EntityBase target in Owner.Targets)
        {
            ComponentJobQueueData componentJobQueue = target.GetData<ComponentJobQueueData>();

            if (componentJobQueue != null)
            {
                targetedJobs.Add(componentJobQueue);
            }
        }

        foreach (ComponentJobQueueData componentJobQueueData in targetedJobs)
        {
            // A setting of Any needs no events, because it never filters out a queue.
            if (GotJob != CheckType.Any)
            {
                componentJobQueueData.OnProduceBegin += CheckConditions;
                componentJobQueueData.OnProduceFinish += CheckConditions;
            }
            if (GotDrop != CheckType.Any)
            {
                componentJobQueueData.OnDropUpdate += CheckConditions;
            }
        }

        // The first check runs after subscribing, so a state that is already met completes the
        // step right away.
        CheckConditions();
    }

    private void CheckConditions()
    {
        int goodAmount = 0;

        foreach (ComponentJobQueueData targetedJob in targetedJobs)
        {
            if (GotJob != CheckType.Any && targetedJob.GotJob() != ToBool(GotJob))
            {
                continue;
            }

            if (GotDrop != CheckType.Any && targetedJob.GotDrop() != ToBool(GotDrop))
            {
                continue;
            }

            ++goodAmount;
        }

        // Example with two queues, GotJob Yes and GotDrop Any: with OneIsEnough, one queue having
        // a job completes the step; otherwise both must have one. With no queues, OneIsEnough
        // never completes, while the all case completes at once because 0 equals 0.
        if (OneIsEnough)
        {
            if (goodAmount > 0)
            {
                Complete();
            }
        }
        else
        {
            if (goodAmount == targetedJobs.Count)
            {
                Complete();
            }
        }
    }

    private bool ToBool(CheckType _check)
    {
        return _check == CheckType.Yes;
    }

    protected override void End()
    {
        // Removing a handler that was never added has no effect on a C# event, so all three
        // handlers are removed whatever the settings.
        if (targetedJobs != null)
        {
            foreach (ComponentJobQueueData targetedJob in targetedJobs)
            {
                targetedJob.OnProduceBegin -= CheckConditions;
                targetedJob.OnProduceFinish -= CheckConditions;
                targetedJob.OnDropUpdate -= CheckConditions;
            }
            targetedJobs = null;
        }
    }

    /// <summary>
    /// These adapters match the queue events' signatures and ignore the event arguments.
    /// </summary>
    void CheckConditions(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        CheckConditions();
    }

    void CheckConditions(ComponentJobQueueData _componentJobQueueData)
    {
        CheckConditions();
    }
}
