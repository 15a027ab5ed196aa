/*
 * Runs a branch's stages in order. Begin sets the index to 0 and lets a subclass add stages in
 * OnBegin, then resets every stage, begins the current one and calls TryContinue to end stages
 * that are already complete. End ends the current stage, calls OnEnd, removes the stages added in
 * code and raises OnStopEvent. The continuing flag keeps TryContinue from running inside a stage
 * that is beginning or changing.
 */
using System;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    /// A branch whose stages run one after another; it completes after the last. A ready-made
    /// tutorial adds its stages in code in OnBegin: they are removed again when it ends.
    /// </summary>
    public class TutorialPrefab : TutorialBranch<TutorialStage>
    {
        public override event Action<ITutorialStageController> OnStartEvent;
        public override event Action<ITutorialStageController> OnStopEvent;

        /// <summary>
        /// Records each stage made through AddStage so that End can remove exactly those.
        /// </summary>
        private readonly System.Collections.Generic.List<TutorialStage> built = new System.Collections.Generic.List<TutorialStage>();
        /// <summary>
        /// While true, a TryContinue called back from a stage returns at once; the caller that set
        /// the flag calls TryContinue itself afterwards.
        /// </summary>
        private bool continuing;

        protected override void Begin()
        {
            stageIndex = 0;
            OnBegin();
            OnStartEvent.Execute(this);
            // This comes after OnBegin so that stages added there are reset too.
            foreach (TutorialStage stage in Stages)
            {
                stage.ResetComplete();
            }
            continuing = true;
            if (currentStage != null) currentStage.BeginStage();
            continuing = false;
            TryContinue();
        }

        protected override void End()
        {
            TutorialStage stage = currentStage;
            // The index is cleared before EndStage, so a TryContinue that EndStage triggers sees
            // stageIndex < 0 and returns.
            stageIndex = -1;
            if (stage != null) stage.EndStage();
            GameCamera.Disallow(this);
            OnEnd();
            // The added stages are removed only after OnEnd, so OnEnd can still reach them.
            foreach (TutorialStage added in built)
            {
                RemoveStage(added);
            }
            built.Clear();
            OnStopEvent.Execute(this);
        }

        protected virtual void OnBegin()
        {
        }

        protected virtual void OnEnd()
        {
        }

        public override void StateChange(TutorialStage _stage)
        {
            bool wasContinuing = continuing;
            continuing = true;
            TutorialStage stage = currentStage;
            if (stage != null) stage.EndStage();
            currentStage = _stage;
            for (int i = stageIndex; i < Stages.Count; i++)
            {
                Stages[i].ResetComplete();
            }
            _stage.BeginStage();
            // The caller's value is restored, so inside Begin or TryContinue the following
            // TryContinue still returns and the outer call carries on.
            continuing = wasContinuing;
            TryContinue();
        }

        public override void TryContinue()
        {
            if (continuing || stageIndex < 0) return;
            continuing = true;
            bool done = TutorialStage.EndCompleted(Stages, ref stageIndex);
            continuing = false;
            if (done) Complete();
        }

        /// <summary>
        /// Adds a stage made in code at the position (-1: after the others); it lives until the end.
        /// </summary>
        protected new T AddStage<T>(int priority = -1) where T : TutorialStage
        {
            T stage = base.AddStage<T>(priority);
            built.Add(stage);
            return stage;
        }

        protected TutorialStageDialog AddDialog(StringLocale _text, bool _hideNextButton, UITutorialInterface.TutorialPosition _position, bool _doNotWait, GameObject _speaker)
        {
            TutorialStageDialog dialog = AddStage<TutorialStageDialog>();
            dialog.Text = _text;
            dialog.HideNextButton = _hideNextButton;
            dialog.Position = _position;
            dialog.DoNotWait = _doNotWait;
            dialog.SpeakerObject = _speaker;
            return dialog;
        }
    }
}
