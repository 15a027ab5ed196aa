/*
 * Tracks a quest to own a number of the player's entities of one kind (Data) or one category,
 * chosen by SelectionType. Progress is a live count of matching entities; by default it excludes
 * those that are still EntityBuilder instances, that is, unfinished. Builder confirm and built
 * events re-check completion, and the confirm event can also speed up construction. Item updates
 * refresh IsProgressReady from whether the build pack's item can be removed. A negative Count is
 * turned into a relative target at quest begin, and Count is saved under "c".
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using UnityEngine;

using Language = Mimenia.SDK.Language;

public class QuestLogicBuild : QuestLogic
{
    public enum Kind
    {
        ByKind = 0,
        ByCategory = 1
    }

    public const string Name = "Quests/Build";

    public const string Description = "Построить указанное количество зданий.";

    [Tooltip("Требуемое количество сущностей. Если ввести отрицательное число, то заданием будет построить ЕЩЁ указанное число сущностей. Т.е. -1 - это построить 1 новое здание.")]

    public int Count = 1;

    [Tooltip("Тип выбора")]

    public Kind SelectionType;

    public EntityData Data;

    public EntityCategory Category;
    
    [Tooltip("Автоматически ускорять при постройке")]

    public bool AutomaticSpeedUp;
    
    [Tooltip("Вкючать ли незавершенные строения в расчет")]

    public bool IncludeIncomplete;

    /// <summary>
    /// Build pack for Data, fetched lazily; it is cleared after each matching build and on owner
    /// end, so the next item check fetches it again.
    /// </summary>
    private EntityBuildData currentPack;

    protected override string Autoname()
    {
        return "Build: " + GetObjectiveName();
    }
    
    protected override void OnQuestBegin()
    {
        base.OnQuestBegin();
        
        // Example: with 4 matching buildings and Count -1, Count becomes 4 - (-1) = 5, so one more
        // must be built; the resolved value replaces the field and is what Serialize stores.
        if (Count < 0)
        {
            Count = GetProgress() - Count;
        }

        EntityBuilder.OnGlobalConfirm += CheckComplete;
        EntityBuilder.OnGlobalConfirm += TrySpeedUp;
        EntityBuilder.OnGlobalBuilt += CheckComplete;

        PlayerItems.OnGlobalItemsUpdate += CheckItems;

        currentPack = Data.GetPack(null);
        // Ready only when a pack exists and its item can be taken from the player's items.
        IsProgressReady = currentPack != null && Player.Current.Items.CanRemoveItem(currentPack.Item);
    }

    /// <summary>
    /// Reacts only to updates of the pack's item type; with no pack available the quest is marked
    /// not ready.
    /// </summary>
    private void CheckItems(int i, int arg2, GameObject arg3, StatisticTag arg4)
    {
        if (currentPack == null)
        {
            currentPack = Data.GetPack(null);
        }
        if (currentPack == null)
        {
            IsProgressReady = false;
            return;

        }
        if (i == currentPack.itemType.id)
        {
            IsProgressReady = Player.Current.Items.CanRemoveItem(currentPack.Item);

        }
    }

    private void TrySpeedUp(EntityBuilder _entityBuilder, bool _b)
    {
        var _entity = _entityBuilder.Entity;

        // Passes when in category mode with a matching category, or in kind mode with the entity
        // equal to Data; everything else returns.
        if (SelectionType != Kind.ByCategory || _entity.Category != Category)
        {
            if (SelectionType != Kind.ByKind || _entity != Data) return;

        }

        if (AutomaticSpeedUp)
        {
            var _jobQueue = _entityBuilder.GetData<ComponentJobQueueData>();
            // The speed-up finishes the builder's current job at once, and only when a job is
            // queued.
            if (_jobQueue.GotJob())
            {
                _jobQueue.DoCurrentJob();
            }

        }
    }

    protected override void OnStart()
    {
        if (GetProgress() >= Count)
        {
            Complete();

        }
    }

    protected override void OnEnd()
    {
        base.OnEnd();
        EntityBuilder.OnGlobalConfirm -= CheckComplete;
        EntityBuilder.OnGlobalBuilt -= CheckComplete;
        EntityBuilder.OnGlobalConfirm -= TrySpeedUp;

        PlayerItems.OnGlobalItemsUpdate -= CheckItems;
    }
    
    protected override void OnOwnerEnd()
    {
        currentPack = null;
    }

    /// <summary>
    /// This overload and the next adapt the built and confirm events to the single EntityData check
    /// below.
    /// </summary>
    private void CheckComplete(EntityBase _entityBase, bool _b)
    {
        CheckComplete(_entityBase.EntityData);

    }

    private void CheckComplete(EntityBuilder _entityBuilder, bool _b)
    {
        CheckComplete(_entityBuilder.Entity);
    }

    private void CheckComplete(EntityData _data)
    {

        if (SelectionType != Kind.ByCategory || _data.Category != Category)
        {
            if (SelectionType != Kind.ByKind || _data != Data) return;

        }

        // Progress is recounted on every matching event, so buildings removed in the meantime
        // lower it again.
        if (GetProgress() >= Count)
        {
            Complete();

        }
        currentPack = null;

        onProgressUpdate.Execute();
    }

    /// <summary>
    /// In kind mode the icon is Data's icon, or null when Data is unset; in category mode it comes
    /// from the category settings.
    /// </summary>
    public override QuestActions.Objective GetObjectivesInfo()
    {
        return new QuestActions.Objective(this,
            Language.Get("QuestBuild") + ": " + GetObjectiveName().CapitalLocalize(),
            Language.Get(GetObjectiveName() + "_info"),
            SelectionType == Kind.ByKind ? Data ? Data.icon : null : EntityDatabase.instance.GetSettings(Category).Icon,
            GetProgress(),
            Count);
    }

    /// <summary>
    /// Points the camera at the nearest unfinished building of the kind or category, or opens the
    /// shop at that kind or category when none is under construction.
    /// </summary>
    public override void Show()
    {
        if (SelectionType == Kind.ByKind)
        {
            var _entities = Player.Current.Entities.GetEntities<EntityBuilder>(Data);
            if (_entities.Count == 0)
            {
                ShopWindow.Show(Data);


            }
            else
            {
                ShowObject(GameCamera.Instance.FindNearest(_entities), false);
            }
        }
        else
        {
            var _entities = Player.Current.Entities.GetEntities<EntityBuilder>(Category);
            if (_entities.Count == 0)
            {
                ShopWindow.Show(Category);
            }
            else
            {
                ShowObject(GameCamera.Instance.FindNearest(_entities), false);
            }

        }
    }

    public virtual int GetProgress()
    {
        IList<EntityBase> _entities;
        if (SelectionType == Kind.ByKind)
        {
            _entities = Player.Current.Entities.GetEntities(Data);
        }
        else
        {
            _entities = Player.Current.Entities.GetEntities(Category);
        }

        if (!IncludeIncomplete)
        {
            var _count = 0;
            // Counts entities that are not EntityBuilder, that is, finished ones; the loop order
            // does not affect the count.
            for (int i = _entities.Count - 1; i >= 0; i--)
            {
                if (!(_entities[i] is EntityBuilder))
                {
                    _count++;
                }
            }
            return _count;
        }
        return _entities.Count;
    }

    private string GetObjectiveName()
    {

        // Yields the text "null" when in kind mode with no Data assigned.
        return SelectionType == Kind.ByCategory ? Category.ToString() : Data ? Data.name : "null";

    }

    public override JsonObject Serialize()
    {
        var _dict = base.Serialize();
        _dict["c"] = Count;
        return _dict;
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        JSONHelper.Get(_data, "c", ref Count);
    }
}
