/*
 * Tutorial condition that finds the first board entity among its targets and completes once that
 * board reaches the state chosen by State. Begin either completes at once or subscribes to the
 * matching board or player item event, and End removes every handler and drops the board.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialConditionBoardCollected : TutorialCondition
{
    public const string Name = "Behaviour/EntityBoard_CheckState";

    private EntityBoard board;

    public Mode State = Mode.RewardCollected;

    protected override void Begin()
    {
        foreach (EntityBase _entity in Owner.Targets)
        {
            // Because board is reassigned on each pass, it stays null unless some target is a
            // board, and the loop stops at the first one.
            board = _entity as EntityBoard;

            if (board != null)
                break;
        }

        if (board == null)
        {
            Debug.LogError("Board not found");
            // Completing anyway lets the tutorial move on instead of waiting on an event that can
            // never fire.
            Complete();
            return;
        }
        
        switch(State)
        {
            case Mode.RewardCollected:

                // Completes at once when GotRewards is false; otherwise it waits for the reward
                // collection event.
                if (!board.GotRewards)
                    Complete();
                else
                    board.OnCollectReward += Complete;

                break;
            
            case Mode.GotReward:

                CheckGotReward();

                // The IsComplete check avoids subscribing when the immediate check has already
                // finished the condition.
                if (!IsComplete)
                    board.OnAvailable += CheckGotReward;

                break;

            case Mode.OrderReady:

                CheckReady();

                if (!IsComplete)
                    Player.Current.Items.ItemsUpdatedEvent += CheckReady;

                break;
            
            case Mode.OrderNotReady:
                
                CheckNotReady();

                if (!IsComplete)
                    Player.Current.Items.ItemsUpdatedEvent += CheckNotReady;

                break;

            case Mode.QuestDone:

                // Unlike OnDelivery, this mode never completes immediately and only waits for the
                // next quest completion.
                board.OnQuestComplete += Complete;

                break;

            case Mode.OnDelivery:

                if (board.IsAvailable)
                    Complete();
                else
                    board.OnQuestComplete += Complete;

                break;
        }
    }

    private void Complete(EntityBoard _entityBoard, QuestInfo _questInfo)
    {
        Complete();
    }

    private void CheckNotReady(int _pId, int _pCount, StatisticTag _pStatisticTag)
    {
        CheckNotReady();
    }

    private void CheckNotReady()
    {
        // Completes only when no task is Ready, which includes a board with no tasks at all.
        foreach (QuestInfo _task in board.Tasks)
        {
            if (_task.Ready)
                return;
        }

        Complete();
    }

    private void CheckReady(int _pId, int _pCount, StatisticTag _pStatisticTag)
    {
        CheckReady();
    }

    private void CheckReady()
    {
        // Completes on the first Ready task, so an empty task list never completes here.
        foreach (QuestInfo _task in board.Tasks)
        {
            if (_task.Ready)
            {
                Complete();
                break;
            }
        }
    }

    private void CheckGotReward()
    {
        if (board.GotRewards)
            Complete();
    }

    protected override void End()
    {
        // Removing a handler that was never added does nothing in C#, so End can unsubscribe every
        // handler whatever the mode.
        Player.Current.Items.ItemsUpdatedEvent -= CheckNotReady;
        Player.Current.Items.ItemsUpdatedEvent -= CheckReady;

        if (board != null)
        {
            board.OnQuestComplete -= Complete;
            board.OnCollectReward -= Complete;
            board.OnAvailable -= CheckGotReward;
            board = null;
        }
    }

    private void Complete(bool _b)
    {
        if (_b)
            Complete();
    }

    /// <summary>
    /// A serialized State stores these explicit values, so declaration order can change but the
    /// numbers must not.
    /// </summary>
    public enum Mode
    {
        OrderReady = 0,
        OrderNotReady = 3,
        GotReward = 1,
        RewardCollected = 2,
        QuestDone = 4,
        OnDelivery = 5
    }
}
