/*
 * Holds an item id plus a count formula and turns them into concrete Item instances by evaluating
 * the Expression with the arguments supplied at call time. Data looks the id up in ItemDatabase on
 * every access.
 */
using Mimenia.SDK.Items;
using System;
using Item = Mimenia.SDK.Items.Item;
using UnityEngine;

[Serializable]
public class ItemDynamic
{
    private Item asItem;

    public int id = -1;
    public Expression Count = new Expression("1");

    public ItemDynamic() { }

    public ItemDynamic(int _id = 0, string _pCount = "1")
    {
        this.id = _id;
        this.Count = new Expression(_pCount);
    }

    public ItemDynamic(int _id = 0, double _pCount = 1.0)
        : this(_id, _pCount.ToString()) { }


    /// <summary>
    /// A null source gives id -1 and formula "1". Otherwise the id comes back through the Data
    /// lookup, so an id with no catalogue entry becomes -1.
    /// </summary>
    public ItemDynamic(ItemDynamic _item)
        : this(_item == null ? null : _item.Data, _item != null ? _item.Count.Formula : "1") { }

    public ItemDynamic(ItemData _data, string _count)
        : this(_data != null ? _data.id : -1, _count) { }

    public Item AsItem(params Expression.Arg[] _arguments)
    {
        return new Item(this.id, Count.EvaluateToInt(_arguments));
    }

    public int GetCount(params Expression.Arg[] args)
    {
        return Count.EvaluateToInt(args);
    }

    public void SetCount(int count)
    {
        // Replaces the formula with a constant, so any arguments it referenced no longer apply.
        Count.Formula = count.ToString();
    }

    public bool GotArgument(string _name)
    {
        return Count.GotArgument(_name);
    }

    public ItemData Data
    {
        get { return ItemDatabase.instance[id]; }
    }

    /// <summary>
    /// Every entry is evaluated with the same arguments, and result[i] corresponds to _items[i].
    /// </summary>
    public static Item[] AsItems(System.Collections.Generic.IList<ItemDynamic> _items, params Expression.Arg[] _arguments)
    {
        Item[] result = new Item[_items.Count];
        for (int i = _items.Count - 1; i >= 0; --i)
        {
            result[i] = _items[i].AsItem(_arguments);
        }

        return result;
    }
}
