using Mimenia.SDK.GUI;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Производство: запускает рецепты своей очереди работ (ComponentJobQueue), забирая их ингредиенты у игрока,
    /// и отдаёт игроку готовый продукт.
    /// </summary>
    public class EntityProducer : EntityBase
    {
        public ComponentJobQueueData jobs { get; private set; }

        protected override void Init()
        {
            base.Init();
            jobs = GetData<ComponentJobQueueData>();
            // A construction of an entity without a job queue has no panel and no drop.
            if (jobs == null) return;
            ComponentMapObjectData map = GetData<ComponentMapObjectData>();
            map.OnSelectFirst += OnSelectFirst;
            map.OnSelectSecond += _selected => OpenPanel();
            jobs.OnDropUpdate += ShowDrop;
        }

        protected override void OnViewEnable()
        {
            base.OnViewEnable();
            if (jobs != null) ShowDrop(jobs);
        }

        /// <summary>
        /// A drop bubble with the first product over a producer whose drop is ready; a tap on it collects. No drop, no bubble.
        /// </summary>
        private void ShowDrop(ComponentJobQueueData _jobs)
        {
            EntityView view = GetViewComponent<EntityView>();
            if (view == null) return;
            Bubbles.Hide(view.BubbleNode, "drop");
            if (IsReady()) Bubbles.ShowCustom(view.BubbleNode, "drop", Bubbles.BDrop(_jobs.GetDrop()[0].AsItem.icon, () => TryCollect(ViewGameObject)));
        }

        /// <summary>
        /// A tap not taken yet opens the producer's panel and is left to the selection, whose second tap opens it again.
        /// </summary>
        private bool OnSelectFirst(bool _taken)
        {
            if (!_taken) OpenPanel();
            return _taken;
        }

        /// <summary>
        /// The panel of the producer's work: the factory, the field's recipes or the animal's feeding; other producers have none.
        /// </summary>
        private void OpenPanel()
        {
            EntityJobCategory work = jobs.Settings.CraftType;
            if (work == EntityJobCategory.Craft) WindowBase.Open<UIFactory>(this);
            else if (work == EntityJobCategory.Grow) WindowBase.Open<UIProduceInterface>(this);
            else if (work == EntityJobCategory.Feed) WindowBase.Open<UIFeedAnimalInterface>(this);
        }

        /// <summary>
        /// The drop has room, the queue a free slot, and the player holds the recipe's ingredients.
        /// </summary>
        public bool CanStart(ItemCraftData _recipe)
        {
            return !DropIsFull() && jobs.GetJobs().Count <= jobs.GetQueueSlots() && Player.Items.CanRemoveItems(_recipe.Components);
        }

        /// <summary>
        /// Takes the recipe's ingredients and queues it; without a recipe, the entity's first one.
        /// </summary>
        public bool StartJob(ItemCraftData _recipe = null)
        {
            if (_recipe == null) _recipe = jobs.Settings.RecipeList[0];
            if (!CanStart(_recipe)) return false;
            Player.Items.RemoveItems(_recipe.Components, ViewGameObject, StatisticTag.RECIPE);
            jobs.AddJob(_recipe);
            return true;
        }

        /// <summary>
        /// Starts the entity's recipe of the item; false when it has none.
        /// </summary>
        public bool StartJob(ItemData _item)
        {
            ItemCraftData recipe = jobs.Settings.GetRecipe(_item);
            return recipe != null && StartJob(recipe);
        }

        public bool IsWorking()
        {
            return jobs.GotJob();
        }

        public bool IsReady()
        {
            return jobs.GotDrop();
        }

        public virtual bool IsIdle()
        {
            return !jobs.GotJob();
        }

        /// <summary>
        /// The drop holds as many products as the queue holds jobs.
        /// </summary>
        public virtual bool DropIsFull()
        {
            return jobs.GetDrop().Length > jobs.GetQueueSlots();
        }

        /// <summary>
        /// Gives the drops to the player and saves.
        /// </summary>
        public bool TryCollect(GameObject _object)
        {
            return jobs.ClaimDropAll(true, _object);
        }
    } // class EntityProducer
} // namespace Mimenia.SDK.Entities
