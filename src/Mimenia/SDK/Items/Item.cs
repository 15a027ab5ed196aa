/*
 * Represents a stack of a catalogue item as an integer id into ItemDatabase and a ProtectedValue
 * count; Data, Name, Icon and Category resolve the entry on every access instead of caching it.
 * ==, Equals and GetHashCode compare only the catalogue entry and ignore the count, while
 * IsIdentical also compares counts. The arithmetic operators change the left operand in place and
 * return that same instance. JSON round-trips use the keys "n" and "c", and Unity deserialization
 * copies the id of the legacy data reference into _id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    [System.Serializable]
    public class Item : UnityEngine.ISerializationCallbackReceiver, ISerializable<JsonObject>
    {
        /// <summary>
        /// Kept so that OnAfterDeserialize can copy the id out of assets that were saved with a
        /// direct entry reference.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        [System.Obsolete]
        private ItemData data;

        /// <summary>
        /// FormerlySerializedAs lets Unity load values that were saved under the field name
        /// "dataId".
        /// </summary>
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("dataId")]
        [Tooltip("ID предмета")]
        [Id(typeof(ItemDatabase))]
        protected int _id = -1;

        [Tooltip("Количество")]
        public ProtectedValue Count;

        /// <summary>
        /// Assigning null through Data sets _id to -1, so a default item has no entry and a count
        /// of 1.
        /// </summary>
        public Item()
        {
            Data = null;
            Count = 1;
        }

        public Item(int _id, int _pCount)
        {
            id = _id;
            Count = _pCount;
        }

        /// <summary>
        /// The copy takes its id via Data, so an id that does not resolve becomes -1. A null source
        /// gives id -1 and count 0.
        /// </summary>
        public Item(Item _item)
            : this(_item != null ? _item.Data : null, _item != null ? _item.Count.count : 0) { }

        public Item(ItemData _data, int _count)
            : this(_data != null ? _data.id : -1, _count) { }

        /// <summary>
        /// A missing "n" gives id -1 and a missing "c" gives 0, matching Deserialize.
        /// </summary>
        public Item(JsonObject _data)
            : this(JSONHelper.Get<int>(_data, "n", -1), JSONHelper.Get<int>(_data, "c", 0)) { }

        [System.Obsolete("Use Name instead")]
        public string name
        {
            get { return Name; }
        }

        public ItemData Data
        {
            get { return ItemDatabase.instance[_id]; }
            set { _id = value != null ? value.id : -1; }
        }

        public Sprite Icon
        {
            get
            {
                ItemData data = Data;
                return data != null ? data.icon : null;
            }
        }

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            // An unresolved id shows as, for example, "NULL (42)" for id 42, so the raw id stays
            // visible.
            get { return Data == null ? "NULL (" + _id + ")" : Data.name; }
        }

        public ItemCategory Category
        {
            get { return Data == null ? ItemCategory.None : Data.Category; }
        }

        public bool IsWeightless
        {
            get { return Data != null && Data.Weightless; }
        }

        /// <summary>
        /// Compares catalogue entries only, so 3 and 7 of the same entry are equal. A null argument
        /// counts as equal when this item's id has no entry.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null && Data == null)
            {
                return true;
            }
            Item i = obj as Item;
            if (i != null)
                return Data == i.Data;
            return false;
        }

        /// <summary>
        /// Both arguments must be non-null. Counts are compared after conversion to int.
        /// </summary>
        public static bool IsIdentical(Item _first, Item _second)
        {
            return _first.id == _second.id && (int)_first.Count == (int)_second.Count;
        }

        /// <summary>
        /// Two null references are equal and a single null is unequal. Otherwise the resolved
        /// entries are compared, so two different ids that both resolve to null also compare equal.
        /// </summary>
        public static bool operator ==(Item f1, Item f2)
        {
            if (object.ReferenceEquals(f1, null) || object.ReferenceEquals(f2, null))
                return object.ReferenceEquals(f1, null) && object.ReferenceEquals(f2, null);
            return f1.Data == f2.Data;
        }

        public static bool operator !=(Item f1, Item f2)
        {
            return !(f1 == f2);
        }

        /// <summary>
        /// Only adds when the entries match. The left instance is mutated and returned, so every
        /// holder of that reference sees the new count. On a mismatch it logs an error and returns
        /// _left unchanged.
        /// </summary>
        public static Item operator +(Item _left, Item _right)
        {
            if (_left == _right)
            {
                _left.Count += _right.Count;
                return _left;
            }
            else Debug.LogError("Can't add " + _right.Name + " to " + _left.Name);
            return _left;
        }

        public static Item operator -(Item _left, Item _right)
        {
            if (_left == _right)
            {
                _left.Count -= _right.Count;
                return _left;
            }
            else Debug.LogError("Can't remove " + _right.Name + " from " + _left.Name);
            return _left;
        }

        /// <summary>
        /// Adds without any entry check and mutates _i1 in place.
        /// </summary>
        public static Item operator +(Item _i1, int _value)
        {
            _i1.Count += _value;
            return _i1;
        }

        public static Item operator -(Item _i1, int _value)
        {
            _i1.Count -= _value;
            return _i1;
        }

        /// <summary>
        /// By the catalogue entry, as Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            ItemData data = Data;
            return data != null ? data.GetHashCode() : 0;
        }

        public override string ToString()
        {
            if (Data != null)
            {
                return Data.name + " x" + Count;
            }
            return "??? x" + Count;
        }

        /// <summary>
        /// Goes through the copy constructor, so a clone of an unresolvable id gets id -1.
        /// </summary>
        public Item Clone()
        {
            return new Item(this);
        }

        /// <summary>
        /// The boost adds a truncated fraction: 10 with 0.25 gives 10 + (int)2.5 = 12. A boost of
        /// zero or below returns the value as it is.
        /// </summary>
        public static int BoostValue(int _value, float _boost)
        {
            if (_boost > 0f)
            {
                return _value + (int)(_value * _boost);
            }
            return _value;
        }

        /// <summary>
        /// The clone is made before the boost check, so _clone yields a new instance even when no
        /// boost applies. Without _clone the passed item itself is modified.
        /// </summary>
        public static Item BoostItem(Item _item, float _boost, bool _clone)
        {
            if (_clone)
                _item = _item.Clone();

            if (_boost <= 0f)
            {
                return _item;
            }

            _item.Count = BoostValue(_item.Count, _boost);

            return _item;
        }

        /// <summary>
        /// Without _clone the array is boosted in place and returned. With _clone every element is
        /// copied even when the boost is zero or negative. A null array returns null.
        /// </summary>
        public static Item[] BoostItems(Item[] _items, float _boost, bool _clone)
        {
            if (_items == null)
            {
                return null;
            }

            Item[] result = _clone ? new Item[_items.Length] : _items;

            if (_items.Length == 0 || (_boost <= 0f && !_clone))
            {
                return result;
            }


            for (int i = 0; i < _items.Length; ++i)
            {
                result[i] = BoostItem(_items[i], _boost, _clone);
            }

            return result;
        }

        /// <summary>
        /// Same rules as the array overload. Cloning appends to a new list, while in-place mode
        /// overwrites each slot.
        /// </summary>
        public static List<Item> BoostItems(List<Item> _items, float _boost, bool _clone)
        {
            if (_items == null)
            {
                return null;
            }

            List<Item> result = _clone ? new List<Item>() : _items;

            if (_items.Count == 0 || (_boost <= 0f && !_clone))
            {
                return result;
            }


            for (int i = 0; i < _items.Count; ++i)
            {
                if (_clone)
                    result.Add(BoostItem(_items[i], _boost, _clone));
                else
                    result[i] = BoostItem(_items[i], _boost, _clone);
            }

            return result;
        }

        // Serializable interface
        public virtual JsonObject Serialize()
        {
            return new JsonObject {
                    { "n", id },
                    { "c", (int)Count },
                };
        }

        public virtual void Deserialize(JsonObject _data)
        {
            id = JSONHelper.Get<int>(_data, "n", -1);
            Count = JSONHelper.Get<int>(_data, "c", 0);
        }

        public void OnBeforeSerialize()
        {
        }

        /// <summary>
        /// The legacy reference only overrides _id when it is set and its id is non-negative.
        /// </summary>
        public void OnAfterDeserialize()
        {
            // Back compatibility
            if (data != null && data.id >= 0)
                _id = data.id;
        }

        /// <summary>
        /// These shortcuts read the ItemDatabase singleton on each call.
        /// </summary>
        public static ItemData Experience { get { return ItemDatabase.instance.exp; } }
        public static ItemData Coin { get { return ItemDatabase.instance.basicCurrency; } }
        public static ItemData Gem { get { return ItemDatabase.instance.bankCurrency; } }

        public static int ExperienceID { get { return ItemDatabase.instance.expId; } }
        public static int CoinID { get { return ItemDatabase.instance.basicCurrencyId; } }
        public static int GemID { get { return ItemDatabase.instance.bankCurrencyId; } }

        public static ItemData Get(int _id)
        {
            return ItemDatabase.instance[_id];
        }
    }
}
