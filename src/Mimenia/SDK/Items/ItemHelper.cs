/*
 * Converts fractional ItemFloat amounts into whole Items by scaling each one by the multiplier and
 * rounding it; null input returns an empty array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    public static class ItemHelper
    {
        public static Item[] Convert(this IList<ItemFloat> _original, float _multiplier = 1f)
        {
            Item[] result = new Item[_original != null ? _original.Count : 0];

            if (_original == null)
            {
                return result;
            }

            for (int i = _original.Count - 1; i >= 0; --i)
            {
                // For example, 1.5 with multiplier 3 gives 4.5, which rounds to 4.
                result[i] = (_original[i] * _multiplier).Round();
            }

            return result;
        }
    }
}
