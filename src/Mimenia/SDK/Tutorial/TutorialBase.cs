using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    /// The root of a tree of stages: runs its stages one after another, each from Begin until it
    /// completes, and holds the targets that its stages share.
    /// </summary>
    public abstract class TutorialBase : MonoBehaviour, ITutorialStageController
    {
        /// <summary>Any tutorial (or quest) has begun.</summary>
        public static event Action<TutorialBase> OnGlobalStartEvent;

        public event Action<ITutorialStageController> OnStartEvent;
        public event Action<ITutorialStageController> OnStopEvent;

        public List<TutorialStage> Stages = new List<TutorialStage>();

        /// <summary>-1 while not playing.</summary>
        private int stageIndex = -1;
        private bool continuing;
        private readonly List<EntityBase> targets = new List<EntityBase>();
        private readonly List<GameObject> uiTargets = new List<GameObject>();
        private readonly List<Func<bool>> conditions = new List<Func<bool>>();

        /// <summary>Слабые туториалы не препятствуют сохранению игры.</summary>
        public bool IsWeak { get; set; }

        public bool IsPlaying
        {
            get { return stageIndex >= 0; }
        }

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

        public TutorialStage currentStage
        {
            get { return stageIndex >= 0 && stageIndex < Stages.Count ? Stages[stageIndex] : null; }
        }

        /// <summary>
        /// Starts from the first stage with no targets; a playing tutorial goes on as it is.
        /// </summary>
        public void Begin()
        {
            if (IsPlaying) return;
            RefreshLinks();
            targets.Clear();
            uiTargets.Clear();
            IsWeak = false;
            foreach (TutorialStage stage in Stages)
            {
                stage.ResetComplete();
            }
            stageIndex = 0;
            OnBegin();
            OnStartEvent.Execute(this);
            OnGlobalStartEvent.Execute(this);
            continuing = true;
            if (currentStage != null) currentStage.BeginStage();
            continuing = false;
            TryContinue();
        }

        /// <summary>
        /// Ends the current stage and the tutorial; the controls it restricted are given back.
        /// </summary>
        public void Stop()
        {
            Stop(false);
        }

        private void Stop(bool _complete)
        {
            if (!IsPlaying) return;
            TutorialStage stage = currentStage;
            stageIndex = -1;
            if (stage != null) stage.EndStage();
            GameCamera.Disallow(this);
            FloatingGUI.Hide(this);
            BubbleDialog.Hide(this);
            OnStopEvent.Execute(this);
            OnEnd(_complete);
        }

        protected virtual void OnBegin()
        {
        }

        protected virtual void OnEnd(bool _complete)
        {
        }

        /// <summary>
        /// Makes the stage current (a jump back replays the stages from it) and begins it.
        /// </summary>
        public void StateChange(TutorialStage _stage)
        {
            bool wasContinuing = continuing;
            continuing = true;
            TutorialStage stage = currentStage;
            if (stage != null) stage.EndStage();
            stageIndex = Stages.IndexOf(_stage);
            for (int i = stageIndex; i < Stages.Count; i++)
            {
                Stages[i].ResetComplete();
            }
            _stage.BeginStage();
            continuing = wasContinuing;
            TryContinue();
        }

        /// <summary>
        /// Ends every completed stage in turn and begins the next; after the last the tutorial ends.
        /// </summary>
        public void TryContinue()
        {
            if (continuing || !IsPlaying) return;
            continuing = true;
            bool done = TutorialStage.EndCompleted(Stages, ref stageIndex);
            continuing = false;
            if (done) Stop(true);
        }

        public void RefreshLinks()
        {
            foreach (TutorialStage stage in Stages)
            {
                stage.Owner = this;
                if (stage is ITutorialStageController) ((ITutorialStageController)stage).RefreshLinks();
            }
        }

        public List<ITutorialStage> GetStages()
        {
            return new List<ITutorialStage>(Stages);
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

        /// <summary>A tutorial whose scene goes away stops, so that its stages let go of the events.</summary>
        protected virtual void OnDisable()
        {
            Stop();
        }
    }
}
