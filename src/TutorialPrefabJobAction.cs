using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Tutorial;

/// <summary>
/// A ready-made tutorial about a job of the targets (of Item): points at the first target, then
/// waits until a target's job queue passes CheckComplete, checked on the subclass's event and,
/// once that event came, whenever a window closes.
/// </summary>
public abstract class TutorialPrefabJobAction : TutorialPrefab
{
    public ItemData Item;

    /// <summary>
    /// Не ждать закрытия окна производства
    /// </summary>
    public bool DoNotCloseWindow;

    private bool eventCame;

    protected override void OnBegin()
    {
        base.OnBegin();
        eventCame = false;
        Subscribe(OnEvent);
        GUIManager.OnWindowClosed += OnWindowClosed;
        ShowTapArrow();
        // Pause never completes: the tutorial goes on when Check completes this stage.
        AddStage<TutorialActionPause>();
    }

    protected override void OnEnd()
    {
        Unsubscribe();
        GUIManager.OnWindowClosed -= OnWindowClosed;
        FloatingGUI.Hide(Root);
    }

    protected abstract void Subscribe(Action _callThis);

    protected abstract void Unsubscribe();

    protected abstract bool CheckComplete(ComponentJobQueueData _job);

    /// <summary>
    /// The arrow over the first target.
    /// </summary>
    protected virtual void ShowTapArrow()
    {
        AddStage<TutorialActionArrow>().ArrowMode = TutorialActionArrow.Mode.FirstEntity;
    }

    private void OnEvent()
    {
        eventCame = true;
        Check();
    }

    private void OnWindowClosed(WindowBase _window)
    {
        if (eventCame) Check();
    }

    private void Check()
    {
        foreach (EntityBase target in Owner.Targets)
        {
            var job = target.GetData<ComponentJobQueueData>();
            if (job != null && CheckComplete(job))
            {
                Complete();
                return;
            }
        }
    }
}
