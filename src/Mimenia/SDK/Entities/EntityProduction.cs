using Mimenia.SDK.Items;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// A product of a job queue: the item and how many.
    /// </summary>
    public class EntityProduction
    {
        public int ID;
        public int Count;

        protected EntityProduction(Item _item)
        {
            ID = _item.id;
            Count = _item.Count;
        }

        public ItemData AsItem
        {
            get { return ItemDatabase.instance[ID]; }
        }

        public static implicit operator Item(EntityProduction _production)
        {
            return new Item(_production.ID, _production.Count);
        }
    } // class EntityProduction

    /// <summary>
    /// A recipe in the queue; the first one runs on the clock, the others wait.
    /// </summary>
    public class EntityJob : EntityProduction
    {
        public int Length;
        /// <summary>
        /// Clocks.time when the job is done; 0 while it waits.
        /// </summary>
        public int FinishTime;

        public EntityJob(ItemCraftData _recipe) : base(_recipe.Item)
        {
            Length = _recipe.Time;
        }

        /// <summary>
        /// Seconds left; the whole length while the job waits.
        /// </summary>
        public int Timer
        {
            get { return FinishTime > 0 ? Mathf.Max(0, FinishTime - Clocks.time) : Length; }
        }
    } // class EntityJob

    /// <summary>
    /// The product of a finished job, waiting to be collected.
    /// </summary>
    public class EntityDrop : EntityProduction
    {
        public EntityDrop(ItemCraftData _recipe) : base(_recipe.Item)
        {
        }

        public EntityDrop(Item _item) : base(_item)
        {
        }
    } // class EntityDrop
} // namespace Mimenia.SDK.Entities
