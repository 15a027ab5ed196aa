/*
 * Quest logic that completes when a target entity implementing EntityDatabase.IUnlockable gets
 * repaired. InitObjectives resolves Target to a live entity and abandons the quest if the entity
 * is missing or lacks the interface. OnStart, which depends on that resolved target, completes at
 * once if the entity is already repaired. Otherwise it tracks whether the player can pay the
 * repair price and listens for the repair event. OnEnd undoes both subscriptions.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

public class QuestLogicRepairEntity : QuestLogic
{
    public const string Name = "Quests/RepairEntity";
    public const string Description = "Восстановить сущность, имеющую интерфейс EntityDatabase.IUnlockable";
    
    public EntityData Target;

    /// <summary>
    /// This is null after InitObjectives whenever the entity is absent or not unlockable, and in
    /// that case the quest is abandoned.
    /// </summary>
    private EntityDatabase.IUnlockable ExistingTarget;

    /// <summary>
    /// This is the repair cost, cached in OnStart and cleared in OnEnd. OnItemsChanged is
    /// subscribed only when it is non-null.
    /// </summary>
    private List<Item> price;

    protected override string
        Autoname()
    {
        // For example, a target named Bridge yields the base name followed by ": Bridge".
        return base.Autoname()
               + (Target != null
                   ? ": " + Target.name
                   : string.Empty);
    } // Autoname

    public override void InitObjectives(bool _forced = false)
    {
        base.InitObjectives(_forced);

        var entity = Player.Current.Entities.GetEntity(Target);
        ExistingTarget = entity as EntityDatabase.IUnlockable;

        if (ExistingTarget == null)
        {
            if (entity == null) Debug.LogWarning($"Entity {Target.name} not found in scene!");
            else Debug.LogWarning($"Entity {Target.name} does not implement interface {nameof(EntityDatabase)}.{nameof(EntityDatabase.IUnlockable)}");

            Abandon();
        }
    } // InitObjectives

    public override string GetObjectivesCorrect()
    {
        if (Target == null) return "Target is not specified";

        // This checks the behaviour type recorded in the data rather than a live entity, so it
        // validates the configuration without a scene.
        if (!(typeof(EntityDatabase.IUnlockable).IsAssignableFrom(Target.GetBehaviour())))
            return $"Target does not implement interface {nameof(EntityDatabase)}.{nameof(EntityDatabase.IUnlockable)}";

        return null;
    } // GetObjectivesCorrect

    protected override void OnStart()
    {
        // An already repaired target completes immediately, before any event subscriptions are
        // made.
        if (ExistingTarget.IsRepaired)
        {
            Complete();
            return;
        }
        price = ExistingTarget.GetPrice();
        if (price != null)
        {
            IsProgressReady = Player.Current.Items.CanRemoveItems(price);
            // The subscription happens only when a price exists, because OnItemsChanged indexes
            // price and would fail on null.
            PlayerItems.OnGlobalItemsUpdate += OnItemsChanged;
        }

        ExistingTarget.OnRepaired += CheckRepaired;
    } // OnStart

    protected override void OnEnd()
    {
        // These removals are unconditional. Removing a handler that was never added to a C# event
        // does nothing.
        PlayerItems.OnGlobalItemsUpdate -= OnItemsChanged;

        ExistingTarget.OnRepaired -= CheckRepaired;

        price = null;
    } // OnEnd

    private void OnItemsChanged(int _id, int _change, GameObject _arg3, StatisticTag _arg4)
    {
        // Readiness is recomputed only when the changed item id appears in the price. The method
        // returns on the first match, so duplicate entries trigger a single check.
        for (int i = price.Count - 1; i >= 0; i--)
        {
            if (price[i].id == _id)
            {
                IsProgressReady = Player.Current.Items.CanRemoveItems(price);
                return;
            }
        }
    } // OnItemsChanged

    /// <summary>
    /// The argument is ignored, so any repair notification from the subscribed target completes the
    /// quest.
    /// </summary>
    private void CheckRepaired(EntityDatabase.IUnlockable _unlockable)
    {
        Complete();
    } // CheckRepaired

    public override QuestActions.Objective
        GetObjectivesInfo()
    {
        return new QuestActions.Objective(
            this
          , Language.Get("QuestRepairEntity", Target.name.CapitalLocalize())
          , icon: Target.icon
          , complete: ExistingTarget.IsRepaired);
    } // GetObjectivesInfo

    public override void
        Show()
    {
        ShowObject((EntityBase)ExistingTarget, false);
    } // Show
} // class QuestLogicRepairEntity
