using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;

/// <summary>
/// Цель квеста: этап, который следит за одним делом игрока и вызывает Complete, когда оно сделано.
/// QuestActions вызывает OnQuestBegin при запуске (и загрузке) квеста, OnStart и OnEnd - когда этап
/// становится текущим и перестает им быть, OnOwnerEnd - когда заканчивается весь этап квеста.
/// </summary>
public abstract class QuestLogic : TutorialStage
{
    /// <summary>
    /// Called by the objective when its progress changes; QuestActions passes it on as
    /// CBQuestManager.OnQuestUpdateProgress.
    /// </summary>
    [NonSerialized]
    public Action onProgressUpdate;

    private bool isProgressReady;

    /// <summary>
    /// True while the player can make progress right now (e.g. can pay for the building).
    /// </summary>
    public bool IsProgressReady
    {
        get { return isProgressReady; }
        set
        {
            if (isProgressReady == value) return;
            isProgressReady = value;
            CBQuestManager.QuestProgressReady(Owner as QuestActions, this, value);
        }
    }

    internal void QuestBegin()
    {
        onProgressUpdate = () => CBQuestManager.QuestUpdateProgress(Owner as QuestActions, this);
        InitObjectives();
        OnQuestBegin();
    }

    internal void OwnerEnd()
    {
        OnOwnerEnd();
    }

    protected virtual void OnQuestBegin()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnEnd()
    {
    }

    protected virtual void OnOwnerEnd()
    {
    }

    protected override void Begin()
    {
        OnStart();
    }

    protected override void End()
    {
        OnEnd();
    }

    /// <summary>
    /// Finds what the objective works on; _forced redoes it.
    /// </summary>
    public virtual void InitObjectives(bool _forced = false)
    {
    }

    /// <summary>
    /// What is wrong with the objective's settings, or null when they are right.
    /// </summary>
    public virtual string GetObjectivesCorrect()
    {
        return null;
    }

    public abstract QuestActions.Objective GetObjectivesInfo();

    /// <summary>
    /// Shows the player where to do it: the camera goes to the target or a window opens.
    /// </summary>
    public abstract void Show();

    /// <summary>
    /// Gives the objective up: it counts as done so that the quest is not stuck.
    /// </summary>
    public void Abandon()
    {
        Complete();
    }

    /// <summary>
    /// Shows the nearest of the entities.
    /// </summary>
    protected void ShowObject<T>(System.Collections.Generic.Dictionary<EntityBase, T> _entities)
    {
        ShowObject(GameCamera.Instance.FindNearest(_entities.Keys));
    }

    /// <summary>
    /// The hint of an item: where it comes from.
    /// </summary>
    protected string GetItemHint(ItemData _item)
    {
        return Language.Get(_item.name + "_info");
    }

    protected void ShowObject(EntityBase _entity, bool _zoomIn = true)
    {
        if (_entity != null)
            GameCamera.Instance.Show(_entity.GetData<ComponentMapObjectData>().mapObject, 0.5f, _zoomIn);
    }

    /// <summary>
    /// The saved progress; "ok" once done.
    /// </summary>
    public virtual JsonObject Serialize()
    {
        JsonObject data = new JsonObject();
        if (IsComplete)
            data["ok"] = true;
        return data;
    }

    public virtual void Deserialize(JsonObject _data)
    {
        if (_data.Get("ok", false))
            Complete();
    }
} // class QuestLogic
