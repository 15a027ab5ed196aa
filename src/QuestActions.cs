using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using UnityEngine;

/// <summary>
/// Этап квеста и корень своих шагов (Root). Шаги идут по порядку; цели (QuestLogic), стоящие подряд,
/// выполняются одновременно. Этап закончен, когда выполнены все шаги.
/// </summary>
public class QuestActions : MonoBehaviour, ITutorialStageController
{
    public enum QuestWindowStatus
    {
        Default,
        ForcedHidden,
        ForcedVisible
    }

    /// <summary>
    /// What the quest window shows of one objective.
    /// </summary>
    public class Objective
    {
        public readonly QuestLogic Logic;
        public readonly string Text, Hint;
        public readonly Sprite Icon;
        public readonly int Progress, MaxProgress;
        public readonly bool IsComplete;

        public Objective(QuestLogic _logic, string _text, string _hint, Sprite _icon, int _progress, int _max)
        {
            Logic = _logic;
            Text = _text;
            Hint = _hint;
            Icon = _icon;
            Progress = _progress;
            MaxProgress = _max;
            IsComplete = _logic.IsComplete || _progress >= _max;
        }

        public Objective(QuestLogic _logic, string _text, Sprite _icon, int _progress, int _max)
            : this(_logic, _text, null, _icon, _progress, _max) { }

        // Callers name the arguments (icon:, complete:), so these names stay.
        public Objective(QuestLogic _logic, string text, Sprite icon, bool complete)
            : this(_logic, text, null, icon, complete ? 1 : 0, 1) { }

        public void Show()
        {
            Logic.Show();
        }
    }

    public QuestWindowStatus WindowStatus;

    public List<TutorialStage> Stages = new List<TutorialStage>();

    /// <summary>
    /// The quest this stage belongs to.
    /// </summary>
    [NonSerialized]
    public QuestActionsOrder Orders;

    private readonly List<TutorialStage> begun = new List<TutorialStage>();
    private bool running;
    private readonly List<EntityBase> targets = new List<EntityBase>();
    private readonly List<GameObject> uiTargets = new List<GameObject>();
    private readonly List<Func<bool>> conditions = new List<Func<bool>>();

    public event Action<ITutorialStageController> OnStartEvent;
    public event Action<ITutorialStageController> OnStopEvent;

    public bool IsWeak { get; set; }

    public ITutorialStageController Root
    {
        get { return this; }
    }

    public List<EntityBase> Targets
    {
        get { return targets; }
    }

    public List<GameObject> UITargets
    {
        get { return uiTargets; }
    }

    public List<Func<bool>> Conditions
    {
        get { return conditions; }
    }

    /// <summary>
    /// The first step not done yet.
    /// </summary>
    public TutorialStage currentStage
    {
        get { return Stages.Find(_stage => !_stage.IsComplete); }
    }

    /// <summary>
    /// A stage made only of objectives: the player has something to do, so it gets a quest button.
    /// </summary>
    public bool IsConditionalStage
    {
        get { return Stages.Count > 0 && Stages.TrueForAll(_stage => _stage is QuestLogic); }
    }

    public List<QuestLogic> AllObjectives
    {
        get { return Stages.FindAll(_stage => _stage is QuestLogic).ConvertAll(_stage => (QuestLogic)_stage); }
    }

    public List<Objective> GetObjectives()
    {
        return AllObjectives.ConvertAll(_logic => _logic.GetObjectivesInfo());
    }

    public void RefreshLinks()
    {
        foreach (TutorialStage stage in Stages)
        {
            stage.Owner = this;
        }
    }

    public List<ITutorialStage> GetStages()
    {
        return Stages.ConvertAll(_stage => (ITutorialStage)_stage);
    }

    public Transform GetNode()
    {
        return transform;
    }

    public int GetCost()
    {
        int cost = 0;
        foreach (TutorialStage stage in Stages)
        {
            cost += stage.GetCost();
        }
        return cost;
    }

    internal void Begin()
    {
        running = true;
        OnStartEvent.Execute(this);
        TryContinue();
    }

    /// <summary>
    /// Begins the steps that may run now; when all are done, ends the stage and lets the quest go on.
    /// </summary>
    public void TryContinue()
    {
        if (!running) return;
        foreach (TutorialStage stage in Stages)
        {
            if (stage.IsComplete) continue;
            if (!begun.Contains(stage))
            {
                begun.Add(stage);
                stage.BeginStage();
                if (!running) return;
            }
            if (!stage.IsComplete && !(stage is QuestLogic)) return;
        }
        if (currentStage != null) return;
        Stop();
        Orders.Next();
    }

    /// <summary>
    /// Goes back to _stage: it and the steps after it run again.
    /// </summary>
    public void StateChange(TutorialStage _stage)
    {
        for (int i = Stages.IndexOf(_stage); i >= 0 && i < Stages.Count; i++)
        {
            if (begun.Remove(Stages[i])) Stages[i].EndStage();
            Stages[i].ResetComplete();
        }
        TryContinue();
    }

    /// <summary>
    /// Ends the steps that are running.
    /// </summary>
    public void Stop()
    {
        if (!running) return;
        running = false;
        foreach (TutorialStage stage in begun)
        {
            stage.EndStage();
        }
        begun.Clear();
        foreach (QuestLogic logic in AllObjectives)
        {
            logic.OwnerEnd();
        }
        OnStopEvent.Execute(this);
    }
} // class QuestActions
