/*
 * Maps item ids to entity marks. Each instance's Awake adds its serialized settings to a static
 * dictionary shared by all instances, and the static GetMarks overloads read that dictionary.
 * Nothing here removes entries. Lookups for an unknown id or a null item return a shared empty
 * list.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using UnityEngine;

public class ShowMeSettings : MonoBehaviour
{
    [SerializeField] private ItemSetting[] settings = new ItemSetting[0];

    [Serializable]
    private class ItemSetting
    {
        [Id(typeof(ItemDatabase))] public int Item;
        public EntityMark Mark;

        public ItemSetting()
        {
        }

        public ItemSetting(int _itemId, EntityMark _mark)
        {
            Item = _itemId;
            Mark = _mark;
        }
    }

    [Serializable]
    public struct EntityMark
    {
        [SerializeField, Id(typeof(EntityDatabase))]
        private int target;

        /// <summary>
        /// Resolves the stored id through EntityDatabase.instance on every access.
        /// </summary>
        public EntityData Target => EntityDatabase.instance[target];

        public Extensions.ProducerType Mark;
    }

    public static List<EntityMark> GetMarks(ItemData _item)
    {
        // The empty list returned is one shared static instance, so adding to it would change
        // later lookups.
        return _item == null ? nullList : GetMarks(_item.id);
    }

    public static List<EntityMark> GetMarks(int _itemID)
    {
        return marks.GetOrDefault(_itemID, nullList);
    }

    public static List<EntityData> GetMarks(ItemData _item, Extensions.ProducerType _type)
    {
        return _item == null ? nullEntList : GetMarks(_item.id, _type);
    }

    public static List<EntityData> GetMarks(int _itemID, Extensions.ProducerType _type)
    {
        var _list = marks.GetOrDefault(_itemID, null);
        if (_list == null) return nullEntList;
        var _result = new List<EntityData>(_list.Count);
        foreach (var mark in _list)
        {
            // Bitwise test: a mark flagged A|B is kept when _type includes A or B.
            if ((mark.Mark & _type) > 0) _result.Add(mark.Target);
        }

        return _result;
    }

    private static List<EntityMark> nullList = new List<EntityMark>(0);
    private static List<EntityData> nullEntList = new List<EntityData>(0);

    void Awake()
    {
        foreach (var _setting in settings)
        {
            var _sets = marks.GetOrNew(_setting.Item);
            _sets.Add(_setting.Mark);
        }
    }

    private static Dictionary<int, List<EntityMark>> marks = new Dictionary<int, List<EntityMark>>();
}
