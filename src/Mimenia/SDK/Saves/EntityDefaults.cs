using System;
using UnityEngine;

namespace Mimenia.SDK.Saves.DataObjects
{
    /// <summary>
    /// Where a default entity (one the map starts with) stands; a default keeps its ID from save to save.
    /// </summary>
    [Serializable]
    public class EntityDefaults
    {
        public int ID;
        [Tooltip("Id записи в базе сущностей")]
        public int Data;
        public Vector3 Position;
    } // class EntityDefaults
} // namespace Mimenia.SDK.Saves.DataObjects
