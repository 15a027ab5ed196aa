/*
 * Extension methods on EntityData that pass Player.Current into the data's own queries, so callers
 * read build time, rewards, prices, buyability, limits and owned count for the current player
 * without naming it.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using Mimenia.SDK.Saves.DataObjects;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Автоматические подстановки для работы с данными ентити, такие как цена, награда за постройку, максимальное количество
/// </summary>
internal static class EntityHelper
{
    public static int BuildTime(this EntityData _data)
    {
        return _data.GetBuildTime(Player.Current);
    }

    public static List<Item> BuildReward(this EntityData _data)
    {
        return _data.GetBuildReward(Player.Current);
    }

    public static Item Price(this EntityData _data)
    {
        // Extension methods can be called on a null reference, so missing data shows a price of
        // zero in the basic currency instead of throwing.
        if (_data == null)
        {
            return new Item(ItemDatabase.instance.basicCurrency, 0);
        }

        return _data.GetPrice(Player.Current);
    }

    public static Item SellPrice(this EntityData _data)
    {
        return _data.SellPrice(Player.Current);
    }

    public static int Count(this EntityData _data)
    {
        // Counts the current player's entities created from this data.
        return Player.Current.Entities.GetEntities(_data).Count;
    }

    public static EntityData.CanBuyInfo Buyable(this EntityData _data)
    {
        return _data.CanBuy(Player.Current);
    }

    public static int MaxCount(this EntityData _data)
    {
        return _data.GetMaximum(Player.Current);
    }

    public static int MinLevel(this EntityData _data)
    {
        return _data.GetMinLevel();
    }
}
