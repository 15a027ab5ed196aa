using System;
using System.Collections.Generic;
using Mimenia.SDK;
using UnityEngine;

/// <summary>
/// Ход квеста: его этапы (Acts) по порядку, текущий этап (Active). Лежит на объекте квеста
/// (QuestData.Holder), копия которого создается, когда квест начат.
/// </summary>
public class QuestActionsOrder : MonoBehaviour
{
    public List<QuestActions> Acts = new List<QuestActions>();

    [NonSerialized]
    public QuestData OwnerQuest;

    private int index = -1;

    public bool IsComplete { get; set; }

    /// <summary>
    /// The stage being played; null before the start and after the end.
    /// </summary>
    public QuestActions Active
    {
        get { return Acts.Get(index, null); }
    }

    public int ActiveIndex
    {
        get { return index; }
    }

    /// <summary>
    /// Links the stages and their steps to this order and tells each objective that the quest began.
    /// </summary>
    internal void Init(QuestData _quest)
    {
        OwnerQuest = _quest;
        foreach (QuestActions act in Acts)
        {
            act.Orders = this;
            act.RefreshLinks();
        }
    }

    internal void Begin(int _index)
    {
        foreach (QuestActions act in Acts)
        {
            foreach (QuestLogic logic in act.AllObjectives)
            {
                logic.QuestBegin();
            }
        }
        index = _index - 1;
        Next();
    }

    /// <summary>
    /// Goes to the next stage; after the last one the quest is complete.
    /// </summary>
    internal void Next()
    {
        if (IsComplete) return;
        index++;
        if (Active == null)
        {
            IsComplete = true;
            Player.Current.Quests.Complete(this);
            return;
        }
        CBQuestManager.QuestStage(this, Active);
        Active.Begin();
    }

    /// <summary>
    /// Stops the quest: the running stage ends and the quest leaves the player's list (as done when
    /// IsComplete is set).
    /// </summary>
    public void Stop()
    {
        if (Active != null) Active.Stop();
        Player.Current.Quests.Remove(this);
    }
} // class QuestActionsOrder
