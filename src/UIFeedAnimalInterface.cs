/*
 * Feed panel for animals: SetTargets turns a yard, or an animal's yard, into one target per unit,
 * and SetUIInfo scans the jobs of those targets to choose whether the food, basket and progress
 * bar appear. Dropping a recipe (id 0 or above) on an entity of the target's category pays the
 * recipe's items and queues a job. If the items can't be paid, the entity waits in a start queue
 * instead. A negative id collects the ready drop. Entities already served are kept in
 * CollectedItem until the drag ends, which also restores the panel and starts the queued jobs.
 */
using System;
using System.Collections.Generic;
using Mimenia;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;

public class UIFeedAnimalInterface : UIFeedBase
{
    private bool basketActive = true;
    private bool foodActive = true;

    protected override void SetTargets(EntityBase _entity)
    {
        var targetPaddock = _entity as EntityYard;
        if (targetPaddock == null)
        {
            var targetAnimal = _entity as EntityAnimal;
            if (targetAnimal == null)
            {
                // An entity that is neither a yard nor an animal becomes the only target, and
                // targets is left as it was.
                target = _entity;
                return;
            }
            targetPaddock = targetAnimal.Yard;
        }

        // An animal without a yard changes nothing. A yard with no units opens the shop for its
        // unit type instead of filling targets.
        if (targetPaddock == null || targetPaddock.Units.Count == 0)
        {
            if (targetPaddock != null)
            {
                ShopWindow.Show(targetPaddock.UnitType);
            }

            return;
        }

        targets = new EntityBase[targetPaddock.Units.Count];
        // Copies the units into the array at matching indices, so targets[i] is Units[i].
        for (int i = (targetPaddock.Units.Count - 1); i >= 0; i--)
        {
            targets[i] = (targetPaddock.Units[i]);
        }
    }

    /// <summary>
    /// Takes the food flag before the drop flag, the reverse of the field order; the call in
    /// SetUIInfo passes needFood, needBasket to match.
    /// </summary>
    protected void SetDropAndReciept(ref FeedUIResult _info, bool gotFree, bool gotDrops)
    {
        basketActive = gotDrops;
        foodActive = gotFree;
        _info.HarvestActive = basketActive;
        _info.RecipesActive = foodActive;
        _info.HarvestSprite = targetJob.Settings.CollectorImage;
        _info.Receipes = targetJob.Settings.RecipeList;
    }

    protected override void OnProduceBegin(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        base.OnProduceBegin(_componentJobQueueData, _entityJob);
        if (IsDragging == false)
        {
            GUIElement<WindowBase>.GetElement<UIProgressInterface>().Close();
            this.Init(target);
        }
    }

    protected override void OnProduceEnd(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        base.OnProduceEnd(_componentJobQueueData, _entityJob);
        if (IsDragging == false)
        {
            this.Close();
            this.Init(target);
        }
    }

    protected override void SetUIInfo(ref FeedUIResult _info)
    {
        _info.ShowRecipeComponent = true;
        bool needFood;
        bool needBasket;
        bool needProgressbar;
        needFood = needBasket = needProgressbar = false;

        // A ready drop counts only toward the basket. Otherwise a job with no current work asks
        // for food, and a running one asks for the progress bar. Three animals with a drop, an
        // idle one and a working one set all three flags.
        foreach (var targetJob in targetJobs)
        {
            if (targetJob.GotDrop())
            {
                needBasket = true;
                continue;
            }

            var job = targetJob.GetCurrentJob();
            if (job == null)
            {
                needFood = true;
            }
            else
            {
                needProgressbar = true;
            }
        }

        SetDropAndReciept(ref _info, needFood, needBasket);
        _info.ProgressbarTargets = needProgressbar ? targetJobs : null;
        // Auto-closing happens only when no unit has a drop or lacks food, including when there
        // are no jobs at all.
        _info.AutoClose = (needBasket == false && needFood == false);
    }

    protected override bool DragHandle(UnityEngine.GameObject _object, int _reciepeId)
    {
        if (target == null)
        {
            return false;
        }

        var entityView = _object.GetComponent<EntityView>();
        if (entityView != null && entityView.Entity != null)
        {
            // A drop on an entity of the same category counts as handled even when no job or claim
            // results. The panel hides only on success.
            if (target.EntityData.Category == entityView.Entity.EntityData.Category)
            {
                if (OnRecieptEnter(_reciepeId, entityView.Entity))
                {
                    HidePanelAndItems();
                }

                return true;
            }
        }

        return false;
    }

    bool OnRecieptEnter(int id, EntityBase entity)
    {
        // Prevents feeding or collecting the same entity twice in one drag.
        if (IsInCollectedItem(entity))
        {
            return false;
        }

        if (id >= 0)
        {
            ComponentJobQueueData jobData = entity.GetData<ComponentJobQueueData>();
            var jobQueue = jobData.GetJobs();
            if (entity.EntityData == target.EntityData)
            {
                // Accepts the job while the queue holds at most as many jobs as there are slots.
                // With 2 slots, queues of 0, 1 or 2 jobs accept one more.
                if (jobQueue == null || jobQueue.Count < (jobData.GetQueueSlots() + 1))
                {
                    if (jobData.GotDrop() == false)
                    {
                        // The entity is marked before the recipe lookup, so a missing recipe still
                        // leaves it marked for this drag.
                        AddInCollectedItem(entity);

                        var recipe = jobData.Settings.GetRecipe(id);
                        if (recipe == null)
                        {
                            UnityEngine.Debug.LogError("Can't find recipe for item with it " + id);
                            return false;
                        }
                        else if (Player.Current.Items.RemoveItems(recipe.Components,
                            entity.ViewGameObject,
                            Mimenia.SDK.Plugins.StatisticTag.RECIPE))
                        {
                            this.AddJob(recipe, entity);
                        }
                        else
                        {
                            // The entity waits in the start queue, shown with the first
                            // component's icon, until the drag ends. It still returns true.
                            StartQueueAdd(entity, recipe.Components[0].Data.icon);
                        }

                        return true;
                    }
                }
            }
        }
        else
        {
            // A negative id stands for the basket.
            return OnBasketEnter(entity);
        }

        return false;
    }

    bool OnBasketEnter(EntityBase entity)
    {
        ComponentJobQueueData jobData = entity.GetData<ComponentJobQueueData>();
        if (jobData.GotDrop() == false)
        {
            return false;
        }

        // If the claim fails, the drop is offered to UIStorage.Extend, and the entity stays
        // unmarked so it can be tried again.
        if (jobData.ClaimDropAll(true, null, DisplayType.Normal) == false)
        {
            var items = new List<Item>(jobData.GetDrop().Length);
            foreach (var component in jobData.GetDrop())
            {
                items.Add(component);
            }

            UIStorage.Extend(items);
            return false;
        }

        AddInCollectedItem(entity);
        return true;
    }

    private void AddJob(ItemCraftData _recipe, EntityBase _entity)
    {
        var entityQueue = _entity.GetData<ComponentJobQueueData>();
        entityQueue.AddJob(_recipe);
    }

    protected override void OnRecipeeDragEnd(int _recipeID, bool _isCanceled)
    {
        // Clearing the served set lets the next drag reach the same entities again.
        CollectedItem.Clear();
        ShowPanelAndItems();

        // Entities queued during the drag get their jobs started with the dragged recipe id; then
        // the queue is emptied.
        if (startQueue != null)
        {
            StartQueueJobStart(_recipeID);
            StartQueueClear();
        }

        if (IsOpened && !_isCanceled)
        {
            Init(target);
        }
    }
}
