/*
 * Holds a weighted list of items for one drop, with its own drop chance and a mode for how it
 * combines with a shared list. Init must run before GetRandomItem, because only Init fills each
 * item's running threshold, which the draw scans in order. Before Init, ChanceSum works out the
 * total lazily from the items' chances.
 */
using System;
using UnityEngine;
using Mimenia.SDK.Items;
using Random = UnityEngine.Random;

[Serializable]
public class DropSetting
{
    public DropSetting()
    {
        Chance = 100;
        Items = new ItemDropSetting[0];
    }
    
    public DropSetting(string _key) : this()
    {
        Key = _key;
    }

    /// <summary>
    /// Replaced by the default passed to Init unless CustomChance is set.
    /// </summary>
    [Range(0, 100)] public byte Chance;
    public ItemDropSetting[] Items;
    public bool CustomChance;

    [Tooltip(
        "Override: Уникальные списки предметов будут замещать собой общий список." +
        "Merge: Списки будут совмещены." +
        "DropBoth: Выпадение общих и уникальных предметов будут рассчитываться отдельно, и могут выпасть сразу оба.")]
    public DropMode Mode;

    [Serializable]
    public class ItemDropSetting
    {
        public Item Item;
        /// <summary>
        /// Running total of Chance up to and including this entry, set by Init and not serialized.
        /// </summary>
        [NonSerialized] public int ChanceSum;
        public byte Chance = 1;
    }

    [SerializeField] private string name;

    public bool UseDefaults = true;
    public string Key = string.Empty;

    public string Name
    {
        set { name = value; }
        // Falls back to Key when no name has been set.
        get { return string.IsNullOrEmpty(name) ? Key : name; }
    }

    /// <summary>
    /// -1 means the total is not yet computed, so the getter sums the items once and caches the
    /// result.
    /// </summary>
    private int chanceSum = -1;

    public int ChanceSum
    {
        get
        {
            if (chanceSum >= 0) return chanceSum;
            chanceSum = 0;
            for (int j = 0; j < Items.Length; j++)
            {
                chanceSum += Items[j].Chance;
            }

            return chanceSum;
        }
        
        private set
        {
            chanceSum = value;
        }
    }

    public void Init(byte _defaultChance)
    {
        if (!CustomChance) Chance = _defaultChance;
        // Starting from 0 also stops the getter from recomputing. With chances 3 and 2, the
        // thresholds become 3 and 5, and ChanceSum ends at 5.
        ChanceSum = 0;
        for (int j = 0; j < Items.Length; j++)
        {
            ChanceSum += Items[j].Chance;
            Items[j].ChanceSum = ChanceSum;
        }
    }

    /// <summary>
    /// Draws k from 1 to ChanceSum inclusive and returns the first item whose threshold is at least
    /// k. With thresholds 3 and 5, a k of 1 to 3 picks the first item and 4 or 5 picks the second.
    /// An empty list, or one whose chances are all zero, returns null.
    /// </summary>
    public Item GetRandomItem()
    {
        int k = Random.Range(1, ChanceSum + 1);
        for (int j = 0; j < Items.Length; j++)
        {
            if (Items[j].ChanceSum < k)
                continue;
            return Items[j].Item;
        }

        return null;
    }

    /// <summary>
    /// Returns the items in list order, ignoring their chances.
    /// </summary>
    public Item[] GetAllItems()
    {
        Item[] result = new Item[Items.Length];
        for (int j = 0; j < Items.Length; j++)
        {
            result[j] = Items[j].Item;
        }

        return result;
    }

    public bool Contains(ItemData _item)
    {
        foreach (var i in Items)
        {
            if (i.Item.Data == _item)
                return true;
        }
        
        return false;
    }

    public enum DropMode
    {
        Override,
        Merge,
        DropBoth
    }
}
