/*
 * Completes a tutorial step when a named event, found by reflection on TargetType, is raised.
 * Begin looks the event up as static or instance and builds a handler with Delegates.Make that
 * calls Invoked. It then collects the objects to subscribe on, depending on what kind of type
 * TargetType is, and adds the handler to each. End removes the handler from the same list, so it
 * depends on the ev, del and InvokeTargets that Begin left behind.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

/// <summary>
/// Срабатывает при выполнении события.
/// Результат роли не играет - лишь сам факт выполнения.
/// </summary>
public class TutorialConditionEvent : TutorialCondition
{
    public const string Name = "Conditions/Event";

    public const string Description = "Срабатывает при выполнении события. Результат роли не играет - лишь сам факт выполнения.";

    public TypeSerialized TargetType;

    public string EventName;

    public EventType Type;

    public byte Cost = 2;

    private EventInfo ev;

    private Delegate del;

    private List<object> InvokeTargets = new List<object>();

    private byte invokeCount;

    public override int GetCost()
    {
        return Cost;
    }

    protected override void Begin()
    {
        // Reset so a restarted step counts invocations from zero and listens to its current targets only.
        invokeCount = 0;
        InvokeTargets.Clear();

        // Uses a static lookup for EventType.Static and an instance lookup for AnyTarget and
        // AllTargets; only public events are found.
        ev = TargetType.Type.GetEvent(EventName, BindingFlags.Public | (Type == EventType.Static ? BindingFlags.Static : BindingFlags.Instance));

        // If the event is missing, the step logs an error and completes at once.
        if (ev == null)
        {
            Debug.LogError("Event not found!");
            Complete();
            return;
        }

        del = Delegates.Make(ev, Invoked);

        if (Type == EventType.Static)
        {
            // A null target makes AddEventHandler subscribe to the static event.
            InvokeTargets.Add(null);
        }
        else
        {
            // Entity targets must be exactly of TargetType, because GetType is compared for
            // equality, so subclasses are skipped.
            if(typeof(EntityBase).IsAssignableFrom(TargetType))
            {
                foreach (EntityBase target in Owner.Targets)
                {
                    if (target.GetType() == TargetType.Type)
                    {
                        InvokeTargets.Add(target);
                    }
                }
            }
            else if(typeof(iComponentData).IsAssignableFrom(TargetType))
            {
                // For component data types, the handler goes on each target's matching component,
                // and targets without one are skipped.
                foreach (EntityBase target in Owner.Targets)
                {
                    iComponentData component = target.GetData(TargetType);
                    if (component != null)
                    {
                        InvokeTargets.Add(component);
                    }
                }
            }
            else if(typeof(PlayerStored).IsAssignableFrom(TargetType))
            {
                InvokeTargets.Add(Player.Current.GetComponent(TargetType));
            }
            else
            {
                //UI Target
                foreach (GameObject uiTarget in Owner.UITargets)
                {
                    InvokeTargets.Add(uiTarget);
                }
            }
        }

        // If nothing could be subscribed, the step completes at once.
        if (InvokeTargets.Count == 0)
        {
            Debug.Log("No targets found/selected. Was unable to subscribe to non-static event!");
            Complete();
            return;
        }

        foreach (object target in InvokeTargets)
        {
            ev.AddEventHandler(target, del);
        }
    }

    protected override void End()
    {
        for (int i = InvokeTargets.Count - 1; i >= 0; i--)
        {
            ev.RemoveEventHandler(InvokeTargets[i], del);
        }
    }

    protected void Invoked()
    {
        Debug.Log("Invoked!");

        // Static and AnyTarget complete on the first invocation. AllTargets counts invocations up
        // to the number of subscribed targets, so three targets need three raises.
        if (Type != EventType.AllTargets)
        {
            Complete();
        }
        else if ((++invokeCount) >= InvokeTargets.Count)
        {
            Complete();
        }
    }

    public enum EventType
    {
        Static = 0,
        AnyTarget = 1,
        AllTargets = 2
    }
}
