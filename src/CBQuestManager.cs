using System;

/// <summary>
/// События квестов для интерфейса и туториалов; их поднимают PlayerQuests, QuestActions и QuestLogic.
/// </summary>
public static class CBQuestManager
{
    /// <summary>A quest waits for the player to take it.</summary>
    public static event Action<QuestData> OnQuestPending;
    /// <summary>A quest began; the bool is false when it was restored from the save.</summary>
    public static event Action<QuestActionsOrder, bool> OnQuestBegin;
    public static event Action<QuestActionsOrder> OnQuestComplete;
    /// <summary>The quest moved to its next stage.</summary>
    public static event Action<QuestActionsOrder, QuestActions> OnQuestStage;
    public static event Action<QuestActions, QuestLogic> OnQuestUpdateProgress;
    public static event Action<QuestActions, QuestLogic, bool> OnQuestProgressReady;

    internal static void QuestPending(QuestData _quest)
    {
        OnQuestPending.Execute(_quest);
    }

    internal static void QuestBegin(QuestActionsOrder _order, bool _isNew)
    {
        OnQuestBegin.Execute(_order, _isNew);
    }

    internal static void QuestComplete(QuestActionsOrder _order)
    {
        OnQuestComplete.Execute(_order);
    }

    internal static void QuestStage(QuestActionsOrder _order, QuestActions _stage)
    {
        OnQuestStage.Execute(_order, _stage);
    }

    internal static void QuestUpdateProgress(QuestActions _stage, QuestLogic _logic)
    {
        OnQuestUpdateProgress.Execute(_stage, _logic);
    }

    internal static void QuestProgressReady(QuestActions _stage, QuestLogic _logic, bool _isReady)
    {
        if (OnQuestProgressReady != null) OnQuestProgressReady(_stage, _logic, _isReady);
    }
} // class CBQuestManager
