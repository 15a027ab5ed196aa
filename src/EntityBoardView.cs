/*
 * Mirrors an entity board's quests onto a fixed row of task slots. Init binds to the board and
 * subscribes to its repair, task, quest and inventory events, and every event funnels into one
 * parameterless Refresh that redraws all slots. OnDestroy removes the same handlers.
 */
using UnityEngine;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;

public class EntityBoardView : MonoBehaviour, IEntityView
{
    public BoardTaskView[] tasks;

    private EntityBoard owner;

    public void Init(EntityBase _base, EntityData _data)
    {
        // A non-board entity leaves owner null, so nothing is subscribed and OnDestroy skips
        // unsubscribing.
        owner = _base as EntityBoard;

        if (owner == null)
            return;

        owner.Player.Items.ItemsUpdatedEvent += OnItems;
        owner.OnRepaired += Refresh;
        owner.OnGenerateTasks += Refresh;
        owner.OnQuestComplete += Refresh;
        owner.OnQuestRejected += Refresh;

        Refresh();
    }

    private void OnDestroy()
    {
        if (owner == null)
            return;

        owner.Player.Items.ItemsUpdatedEvent -= OnItems;
        owner.OnRepaired -= Refresh;
        owner.OnGenerateTasks -= Refresh;
        owner.OnQuestComplete -= Refresh;
        owner.OnQuestRejected -= Refresh;
    }

    private void Refresh()
    {
        // Slot i shows board quest i only while it is active or complete and has subtasks. Its
        // tick needs both Ready and a time of zero or less, so a ready quest with time 5 shows an
        // unticked slot.
        for (int i = 0; i < tasks.Length; i++)
        {
            QuestInfo _task = owner.Tasks != null ? owner.Tasks.Get(i) : null;

            if (_task != null && (_task.State == QuestState.Active || _task.State == QuestState.Complete) && _task.Tasks.Count > 0)
            {
                tasks[i].gameObject.SetActive(true);
                tasks[i].Ready = _task.Ready && _task.time <= 0;
            }
            else
            {
                tasks[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// These overloads exist only to match the event signatures and discard their arguments.
    /// </summary>
    private void Refresh(EntityDatabase.IUnlockable _unlockable)
    {
        Refresh();
    }

    private void Refresh(EntityBoard _entityBoard, QuestInfo _questInfo)
    {
        Refresh();
    }

    private void Refresh(EntityBoard _entityBoard)
    {
        Refresh();
    }

    private void OnItems(int _pId, int _pCount, StatisticTag pStatisticTag)
    {
        Refresh();
    }
}
