using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Что нужно, чтобы построить сущность: её цена.
    /// </summary>
    public class EntityBuildData
    {
        public Item Item;

        public ItemData itemType
        {
            get { return Item.Data; }
        }

        public EntityBuildData(Item _item)
        {
            Item = _item;
        }
    } // class EntityBuildData
} // namespace Mimenia.SDK.Entities
