/*
 * Tutorial stage that owns an ordered list of child stages of type T, kept as hidden components on
 * the same GameObject, and acts as their controller. Its cost is the sum of its children's costs,
 * and resetting it resets every child. RefreshLinks drops null entries and points each child, and
 * nested controllers in turn, back at this branch. Targets fall back to the base stage's lists
 * unless privateTargetStorage gives the branch its own lists on enable. Subclasses supply the
 * stepping through StateChange, TryContinue and the start and stop events.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class TutorialBranch<T> : TutorialAction, ITutorialStageController where T : TutorialStage
{
    [HideInInspector] public List<T> Stages = new List<T>();
    /// <summary>Complete position if running (or last position if complete)</summary>
    protected int stageIndex = 0;
    [SerializeField, HideInInspector, Tooltip("Если истина - компонент использует собственный список целей вместо списка целей родителя")]
    private bool privateTargetStorage;
    [NonSerialized]
    public List<EntityBase> targets;
    [NonSerialized]
    public List<GameObject> uiTargets;


    #region IControllerStage Implementation
    public virtual TutorialStage currentStage
    {
        // Null when out of range, for example when stageIndex equals Stages.Count.
        get { return stageIndex >= 0 && stageIndex < Stages.Count ? Stages[stageIndex] : null; }
        // A value that is not in the list, or is not a T, gives -1, so currentStage then reads
        // null.
        protected set { stageIndex = Stages.IndexOf(value as T); }
    }

    public bool IsWeak
    {
        // Stores no flag of its own; reads and writes go to Owner.
        get { return Owner.IsWeak; }
        set { Owner.IsWeak = value; }
    }

    public override int GetCost()
    {
        int cost = 0;
        foreach (var stage in Stages)
        {
            // Null entries, such as destroyed components not yet removed by RefreshLinks, add
            // nothing.
            if (stage != null) cost += stage.GetCost();
        }

        return cost;
    }

    public virtual TutorialStage AddStage(Type _type, int _position = -1)
    {
        // The stage is a component on this GameObject, hidden from the inspector, with its owner
        // set before it goes into the list.
        TutorialStage stage = (TutorialStage) gameObject.AddComponent(_type);
        stage.hideFlags = HideFlags.HideInInspector;
        stage.Owner = this;
        // A negative position appends; any other value inserts at that index.
        if (_position < 0) Stages.Add(stage as T);
        else Stages.Insert(_position, stage as T);
        return stage;
    }
    public TP AddStage<TP>(int _position = -1) where TP : TutorialStage
    {
        return (TP)AddStage(typeof(TP), _position);
    }

    protected TutorialStage LastStage()
    {
        return Stages.Count == 0 ? null : Stages[Stages.Count-1];
    }

    public abstract void StateChange(TutorialStage _stage);

    public abstract void TryContinue();

    public void RemoveStage(TutorialStage _stage)
    {
        // The component is destroyed only if it was in the list.
        if (!Stages.Remove(_stage as T)) return;
        _stage.Destroy();
    }

    public void RemoveStage(int _position)
    {
        // An out-of-range index throws ArgumentOutOfRangeException from the list.
        RemoveStage(Stages[_position]);
    }

    public void UpdateFromObjects()
    {
    }

    #endregion

    #region TutorialStage Implementation
    public override List<EntityBase> Targets
    {
        // targets stays null unless OnEnable created private storage, so the base list is used.
        get { return targets ?? base.Targets; }
    }
    public override List<GameObject> UITargets
    {
        get { return uiTargets ?? base.UITargets; }
    }
    public List<Func<bool>> Conditions
    {
        // Shared with Owner rather than kept per branch.
        get { return Owner.Conditions; }
    }

    public override void ResetComplete()
    {
        base.ResetComplete();
        foreach (T stage in Stages)
        {
            stage.ResetComplete();
        }
    }
    #endregion

    public Transform GetNode()
    {
        return View.Transform;
    }

    public abstract event Action<ITutorialStageController> OnStartEvent;
    public abstract event Action<ITutorialStageController> OnStopEvent;

    protected virtual void OnEnable()
    {
        // Links are refreshed first, so children have their owner before the target lists change.
        RefreshLinks();
        if (privateTargetStorage)
        {
            targets = new List<EntityBase>();
            uiTargets = new List<GameObject>();
        }
    }

    public void RefreshLinks()
    {
        // The loop runs backwards so that RemoveAt does not skip the next entry.
        for (int i = Stages.Count - 1; i >= 0; i--)
        {
            T stage = Stages[i];
            if (stage == null)
            {
                Stages.RemoveAt(i);
                Debug.LogWarning("Removing NULL stage for "+name + " at position "+i);
                continue;
            }
            stage.Owner = this;
            // Nested controllers refresh their own children in turn.
            if (stage is ITutorialStageController) ((ITutorialStageController) stage).RefreshLinks();
        }
    }

    public List<ITutorialStage> GetStages()
    {
        // A new list, so changing it does not alter Stages.
        var lst = new List<ITutorialStage>(Stages.Count);
        foreach (TutorialStage stage in Stages)
        {
            lst.Add(stage);
        }

        return lst;
    }
}
