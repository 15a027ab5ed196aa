/*
 * Declares the per-area lookups a concrete controller supplies: unlock text, price, reward and
 * unlock time, each also given a caller's custom value.
 */
using Mimenia.SDK.Items;
using System.Collections.Generic;
using UnityEngine;

public abstract class AreaInfoController : MonoBehaviour
{
    public abstract string GetAreaUnlockable(Area _area);
    public abstract List<Item> GetAreaPrice(Area _area, List<Item> _customPrice);
    public abstract List<Item> GetAreaReward(Area _area, List<Item> _customReward);
    public abstract int GetAreaUnlockTime(Area _area, int _customTime);
}
