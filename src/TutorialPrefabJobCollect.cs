/*
 * Teaches claiming a job's drop: the prefab subscribes to the global drops-claimed event and
 * forwards each claim to the callback handed to Subscribe. CheckComplete reports done once the job
 * has no drop left. ShowTapArrow adds a stage that points an arrow at the first target, or at its
 * bubble node when that node has children.
 */
using System;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;

/// <summary>
/// Обучение сбору дропа 
/// </summary>
public class TutorialPrefabJobCollect : TutorialPrefabJobAction
{
    public const string Name = "Entities/JobCollectDrop";

    private Action checkEvent;

    protected override void Subscribe(Action _callThis)
    {
        Item = null;

        checkEvent = _callThis;

        ComponentJobQueueData.OnGlobalDropsClaimed += Callback;
    }

    protected override void Unsubscribe()
    {
        ComponentJobQueueData.OnGlobalDropsClaimed -= Callback;
    }

    private void Callback(ComponentJobQueueData _componentJobQueueData)
    {
        // The claimed job is not passed on; the stored callback runs with no arguments on every
        // claim, from any job.
        checkEvent();
    }

    protected override bool CheckComplete(ComponentJobQueueData _job)
    {
        // Done when the job no longer holds a drop.
        return !_job.GotDrop();
    }

    protected override void ShowTapArrow()
    {
        // тапнуть по работающей сущности(которая что-то производит)
        AddStage<TutorialActionExecute>(priority: -1).Action =

            () =>
            {
                // Any previous arrow is hidden first, so with no target nothing is left shown.
                FloatingGUI.Hide(Root);
                EntityBase target = Owner.Targets.First((EntityBase)null);

                if (target == null) { return; }

                // The bubble node is preferred when it has any child objects; otherwise the arrow
                // points at the entity itself.
                if (target.BubbleNode.childCount > 0)
                {
                    FloatingGUI.ArrowShow(Root, target.BubbleNode, Vector2.up, 0f);
                }
                else
                {
                    FloatingGUI.ArrowShow(Root, target, Vector2.up, 0f);
                }
            };
    }
}
