/*
 * Drives the production window for a producer entity. Opening it when output is waiting collects
 * that output instead of showing the window. Dropping a recipe starts a job. After init, enqueue
 * and job end, OnQueueUpdate refreshes the task panel, the tap panel and the full-output warning
 * from the same target.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

public class UIFactory : UIProduceInterface
{
    [Tooltip("Панель задач")]
    public TaskPanel TaskPanel;

    public Text attentionText;

    protected override void Awake()
    {
        base.Awake();
        TaskPanel.gameObject.SetActive(false);

        if (attentionText != null)
        {
            attentionText.enabled = false;
        }
    }

    protected override void SetTargets(EntityBase _entity)
    {
        target = _entity;
    }
  
    protected override void SetUIInfo(ref UIFeedBase.FeedUIResult _info)
    {
        var recList = targetJob.Settings.RecipeList;
        // When the recipe list is empty, Receipes keeps whatever value it already had.
        if (recList.Count > 0)
        {
            _info.Receipes = recList;
        }
    }

    protected override void AfterInit()
    {
        base.AfterInit();
        OnQueueUpdate();
    }

    protected override void OnRecipeDragStart(int _reciepeId)
    {
    }

    protected override void OnRecipeeDragEnd(int _recipeID, bool _isCanceled)
    {
        if (_isCanceled)
        {
            return;
        }
        
        var producer = (EntityProducer)this.target;
        // A job can start only when the producer is idle and its output is not full. The panel is
        // refreshed even when StartJob returns false.
        if (producer != null && producer.IsIdle() && !producer.DropIsFull())
        {
            //Ставим в производство рецепт
            if (producer.StartJob(ItemDatabase.instance[_recipeID]))
            {
                AudioController.Play("pop");
            }

            TaskPanel.Refresh();//И сразу обновим
        }
    }

    protected override void OnProduceEnqueue(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        base.OnProduceEnqueue(_componentJobQueueData, _entityJob);
        OnQueueUpdate();
    }

    protected override void OnProduceEnd(ComponentJobQueueData _componentJobQueueData, EntityJob _entityJob)
    {
        base.OnProduceEnd(_componentJobQueueData, _entityJob);
        OnQueueUpdate();
    }

    protected override void OnQueueUpdate() 
    {
        TaskPanel.Init(targetJob);
        GUIManager.Instance.OpenWindow<UITapTapPanel>().Init(targetJob);
        if (attentionText != null)
        {
            // The warning follows DropIsFull, the same condition that blocks new jobs when a
            // recipe is dropped.
            attentionText.enabled = ((EntityProducer)target).DropIsFull();
        }
    }

    public override void OnOpen()
    {
        TaskPanel.Open();
        base.OnOpen();
    }

    public override void OnClose()
    {
        TaskPanel.Close();
        // Closes the tap panel that OnQueueUpdate opened, so it does not outlive this window.
        GUIManager.Instance.CloseWindow<UITapTapPanel>();
        if (attentionText != null)
        {
            attentionText.enabled = false;
        }
        base.OnClose();
    }

    public override bool Open(EntityBase _entity)
    {
        var factory = _entity as EntityProducer;
        // When the producer has output waiting, opening collects it through TryCollect and returns
        // false, so the window does not open on that tap.
        if (factory != null && factory.jobs.GotDrop())
        {
            factory.TryCollect(null);
            return false;
        }

        return base.Open(_entity);
    }
}
