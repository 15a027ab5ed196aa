/*
 * Teaches starting production. When AddLacking is set, Subscribe first gathers the recipe
 * components of every target and silently gives the player whatever the current items fall short
 * of, tagged as tutorial. It then stores the callback and calls it on each global produce-begin
 * event. CheckComplete refuses completion while windows are open, unless DoNotCloseWindow is set,
 * and accepts a running job, or for farms also a ready drop.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;

/// <summary>
/// Обучение запуска производства
/// </summary>
public class TutorialPrefabJobStart : TutorialPrefabJobAction
{
    public const string Name = "Entities/JobStart";

    /// <summary>
    /// Добавит ресурсов до нужного количества
    /// </summary>
    public bool AddLacking;

    private Action checkEvent;

    protected override void Subscribe(Action _callThis)
    {
        if (AddLacking && Owner.Targets.Count > 0)
        {
            List<Item> items = new List<Item>();

            foreach (var target in Owner.Targets)
            {
                ItemCraftData components = Item.GetRecipe(target);
                // Targets with no recipe add nothing.
                if (components == null) { continue; }

                // Components shared by several recipes are merged, so each item is listed once.
                PlayerItems.AddItemsToListWithoutDuplicates(components.Components, items);
            }

            List<Item> notEnought = Player.Current.Items.NotEnought(items);
            if (notEnought != null && notEnought.Count > 0)
            {
                // The items are added with no check and hidden from display.
                Player.Current.Items.AddItems(notEnought, null, StatisticTag.TUTORIAL, ProcessMethod.NoCheck, DisplayType.Hidden);
            }
        }

        checkEvent = _callThis;

        ComponentJobQueueData.OnGlobalProduceBegin += Callback;
    }

    protected override void Unsubscribe()
    {
        ComponentJobQueueData.OnGlobalProduceBegin -= Callback;
    }

    private void Callback(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        checkEvent();
    }

    protected override bool CheckComplete(ComponentJobQueueData _job)
    {
        // An open window blocks completion, so the tutorial waits until it is closed.
        if (!DoNotCloseWindow && GUIManager.Instance.AnyWindowsOpened(true, false, true))
        { return false; }

        // A farm is recognised either by its class or by its data category; for a farm, a drop
        // already present also counts as started.
        if (_job.Entity is EntityFarm || _job.Entity.EntityData.Category == EntityCategory.Farm)
        { return _job.GotJob() || _job.GotDrop(); }

        return _job.GotJob();
    }
}
