using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;

namespace Mimenia.SDK.Tutorial
{
    /// <summary>
    /// One step of a tutorial. Its controller (Owner) calls BeginStage when the step becomes current
    /// and EndStage when it leaves it; the step calls Complete when its work is done.
    /// </summary>
    public abstract class TutorialStage : MonoBehaviour, ITutorialStage
    {
        private TutorialStageView view;

        /// <summary>Контроллер, которому принадлежит этап.</summary>
        public ITutorialStageController Owner { get; set; }

        /// <summary>The controller at the top of the tree (the tutorial or the quest).</summary>
        public ITutorialStageController Root
        {
            get { return Owner.Root; }
        }

        public bool IsComplete { get; private set; }

        /// <summary>Entity targets; a stage shares the list of its owner.</summary>
        public virtual List<EntityBase> Targets
        {
            get { return Owner.Targets; }
        }

        public virtual List<GameObject> UITargets
        {
            get { return Owner.UITargets; }
        }

        /// <summary>The object that shows the stage in the tutorial tree, made on first use.</summary>
        public TutorialStageView View
        {
            get
            {
                if (view == null)
                {
                    view = new GameObject(Autoname()).AddComponent<TutorialStageView>();
                    view.Target = this;
                    view.Transform = view.transform;
                    view.transform.SetParent(transform, false);
                }
                return view;
            }
        }

        public virtual int GetCost()
        {
            return 0;
        }

        /// <summary>Ends every completed stage from _index on and begins the next; true when none is left.</summary>
        internal static bool EndCompleted(List<TutorialStage> _stages, ref int _index)
        {
            while (_index < _stages.Count && _stages[_index].IsComplete)
            {
                _stages[_index].EndStage();
                _index++;
                if (_index < _stages.Count) _stages[_index].BeginStage();
            }
            return _index >= _stages.Count;
        }

        /// <summary>Called by the owner when the stage becomes current.</summary>
        public void BeginStage()
        {
            IsComplete = false;
            Begin();
        }

        /// <summary>Called by the owner when the stage stops being current.</summary>
        public void EndStage()
        {
            End();
        }

        protected virtual void Begin()
        {
        }

        protected virtual void End()
        {
        }

        /// <summary>Marks the stage done and lets the owner move on.</summary>
        public void Complete()
        {
            if (IsComplete) return;
            IsComplete = true;
            if (Owner != null) Owner.TryContinue();
        }

        public virtual void ResetComplete()
        {
            IsComplete = false;
        }

        /// <summary>Name of the stage in the tutorial tree.</summary>
        protected virtual string Autoname()
        {
            return GetType().Name;
        }

        /// <summary>The first target of the given kind, or null.</summary>
        public T GetTarget<T>() where T : EntityBase
        {
            foreach (EntityBase target in Targets)
            {
                if (target is T) return (T)target;
            }
            return null;
        }

        /// <summary>Removes the stage together with its view.</summary>
        public void Destroy()
        {
            if (view != null)
            {
                view.IsDestroyed = true;
                Destroy(view.gameObject);
            }
            Destroy(this);
        }
    }
}
