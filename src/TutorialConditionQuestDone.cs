/*
 * Completes a tutorial step once any NPC among the owner's targets is waiting for a quest whose
 * Ready flag is set. Begin collects the NPC targets and checks them, then runs Check again
 * whenever player items update or any of those NPCs raises OnArrived. End removes both kinds of
 * handler and drops the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

public class TutorialConditionQuestDone : TutorialCondition
{
    public const string Name = "Conditions/QuestDoneCustomer";

    private List<EntityNPC> customers;

    protected override void Begin()
    {
        customers = new List<EntityNPC>();

        // If there are no targets, or none of them are NPCs, the step logs an error and completes
        // at once.
        if (Owner.Targets.Count == 0)
        {
            Debug.LogError("No targets selected. Can't select a quest");
            Complete();
            return;
        }

        for (int i = Owner.Targets.Count - 1; i >= 0; i--)
        {
            EntityNPC entityCustomer = Owner.Targets[i] as EntityNPC;
            if (entityCustomer != null)
            {
                customers.Add(entityCustomer);
            }                
        }

        if (customers.Count == 0)
        {
            Debug.LogError("No customers selected! Aborting!");
            Complete();
            return;
        }

        // This handler is added before the loop, which can complete and return early. NPCs after a
        // ready one are then never subscribed, and End's removal of their absent handlers has no
        // effect.
        Player.Current.Items.ItemsUpdatedEvent += ItemsCheck;

        foreach (EntityNPC customer in customers)
        {
            if (customer.IsWaitingForQuest && customer.Quest.Ready)
            {
                Complete();
                return;
            }
            customer.OnArrived += CustomerCheck;
        }
    }

    /// <summary>
    /// The item id, count and tag are ignored; any item change triggers a full recheck of every
    /// NPC.
    /// </summary>
    private void ItemsCheck(int _pId, int _pCount, StatisticTag pStatisticTag)
    {
        Check();
    }

    void CustomerCheck(EntityNPC _entityCustomer)
    {
        Check();
    }

    private void Check()
    {
        foreach (EntityNPC customer in customers)
        {
            if (customer.IsWaitingForQuest && customer.Quest.Ready)
            {
                Complete();
                return;
            }
        }
    }

    protected override void End()
    {
        Player.Current.Items.ItemsUpdatedEvent -= ItemsCheck;
        foreach (EntityNPC customer in customers)
        {
            customer.OnArrived -= CustomerCheck;
        }
        customers = null;
    }
}
