/*
 * Stores a plain id and integer count, and builds an Item from them on the first AsItem read. That
 * Item is cached, so later edits to id or Count are not reflected, and every caller shares the
 * same mutable instance.
 */
using System;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    [Serializable]
    public class ItemLight
    {
        private Item asItem;

        public int id;
        public int Count;

        public ItemLight() { }

        public Item AsItem
        {
            get
            {
                return asItem ?? (asItem = new Item(id, Count));
            }
        }

        public static implicit operator Item(ItemLight _item)
        {
            if (_item == null)
            {
                return null;
            }

            return _item.AsItem;
        }

        public ItemData Data
        {
            get { return ItemDatabase.instance[id]; }
        }

        /// <summary>
        /// Every element must be non-null, and result[i] is the cached Item of _items[i].
        /// </summary>
        public static Item[] AsItems(System.Collections.Generic.IList<ItemLight> _items)
        {
            Item[] result = new Item[_items.Count];
            for (int i = _items.Count - 1; i >= 0; --i)
            {
                result[i] = _items[i].AsItem;
            }

            return result;
        }
    }
}
