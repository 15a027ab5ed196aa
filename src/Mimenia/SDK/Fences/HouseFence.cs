/*
 * Serializable data pairing a house id and fence id with a tile list hidden from the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Fences
{
    [System.Serializable]
    public class HouseFence
    {
        public ushort HouseId;

        public int FenceID;
        [HideInInspector]
        public List<FenceTile> FenceTiles = new List<FenceTile>();
    }
}
