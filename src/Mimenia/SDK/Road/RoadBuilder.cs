using System;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Road
{
    /// <summary>
    /// Оплата клеток дороги монетами игрока; недостающие монеты можно доплатить кристаллами.
    /// </summary>
    public static class RoadBuilder
    {
        [Serializable]
        public class RoadPack
        {
            [Tooltip("Цена клетки в монетах")]
            public int price = 10;
        }

        public static RoadPack Pack = new RoadPack();

        /// <summary>
        /// Takes the price of _cells cells in coins and answers true. Short of coins, UIConfirmAction offers the rest for
        /// gems (at ItemDatabase.SoftToHard, rounded up): the answer is false, and paying runs _onPaid; refusing or too few
        /// gems runs _onCancel.
        /// </summary>
        public static bool TakeMoney(int _cells, Action _onPaid, Action _onCancel)
        {
            var items = Player.Current.Items;
            var coins = ItemDatabase.instance.basicCurrency.id;
            var gems = ItemDatabase.instance.bankCurrency.id;
            int price = _cells * Pack.price;
            if (items.RemoveItem(coins, price, null, StatisticTag.NONE))
                return true;
            int have = items.ItemCount(coins);
            int gemPrice = Mathf.CeilToInt((price - have) * ItemDatabase.instance.SoftToHard);
            UIConfirmAction.Instance.Init(() =>
            {
                if (items.ItemCount(gems) < gemPrice)
                {
                    _onCancel();
                    return;
                }
                items.RemoveItem(gems, gemPrice, null, StatisticTag.NONE);
                items.RemoveItem(coins, have, null, StatisticTag.NONE);
                _onPaid();
            }, () => _onCancel(), "RoadBuyForGems");
            UIConfirmAction.Instance.Open(false);
            return false;
        }
    } // class RoadBuilder
} // namespace Mimenia.SDK.Road
