/*
 * Represents a catalogue entry with a fractional float amount and rounds it into a whole Item
 * through Floor, Ceil or Round. Because it is a struct, the operators work on copies, and callers
 * must assign the result to keep it. As with Item, equality looks only at the entry, and adding or
 * subtracting mismatched entries logs an error and returns the left value unchanged.
 */
using System;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    [Serializable]
    public struct ItemFloat
    {
        [Tooltip("Данные ресурса")]
        public ItemData Data;

        [Tooltip("Количество")]
        public float Count;

        /// <summary>
        /// _item must be non-null, because its Data is read directly.
        /// </summary>
        public ItemFloat(Item _item)
        {
            Data = _item.Data;
            Count = _item.Count;
        }

        public ItemFloat(ItemFloat _item)
        {
            Data = _item.Data;
            Count = _item.Count;
        }

        public ItemFloat(ItemData _data, float _count)
        {
            Data = _data;
            Count = _count;
        }

        public int id
        {
            get { return Data == null ? -1 : Data.id; }
        }

        public string name
        {
            get { return Data == null ? "NULL" : Data.name; }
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
        /// Matches only another boxed ItemFloat with the same entry; Count is ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null && Data == null)
            {
                return true;
            }
            if (obj is ItemFloat)
                return Data == ((ItemFloat)obj).Data;
            return false;
        }

        /// <summary>
        /// Compares entries only, so 1.5 and 4.0 of the same entry are equal.
        /// </summary>
        public static bool operator ==(ItemFloat f1, ItemFloat f2)
        {
            return f1.Data == f2.Data;
        }

        public static bool operator !=(ItemFloat f1, ItemFloat f2)
        {
            return !(f1 == f2);
        }

        /// <summary>
        /// _left is a copy, so the caller's variable is untouched; for example 1.5 + 2.25 returns a
        /// value holding 3.75.
        /// </summary>
        public static ItemFloat operator +(ItemFloat _left, ItemFloat _right)
        {
            if (_left == _right)
            {
                _left.Count += _right.Count;
                return _left;
            }
            else Debug.LogError("Can't add " + _right.SaveName + " to " + _left.SaveName);
            return _left;
        }

        public static ItemFloat operator -(ItemFloat _left, ItemFloat _right)
        {
            if (_left == _right)
            {
                _left.Count -= _right.Count;
                return _left;
            }
            else Debug.LogError("Can't remove " + _right.SaveName + " from " + _left.SaveName);
            return _left;
        }

        public static ItemFloat operator +(ItemFloat _i1, float _value)
        {
            _i1.Count += _value;
            return _i1;
        }

        public static ItemFloat operator -(ItemFloat _i1, float _value)
        {
            _i1.Count -= _value;
            return _i1;
        }

        /// <summary>
        /// Scales the copy's amount, for example 2.5 * 3 gives 7.5.
        /// </summary>
        public static ItemFloat operator *(ItemFloat _i1, float _value)
        {
            _i1.Count *= _value;
            return _i1;
        }

        public static ItemFloat operator /(ItemFloat _i1, float _value)
        {
            _i1.Count /= _value;
            return _i1;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// This is the id as text, or "-1" when Data is null, and it is used in the operator error
        /// messages.
        /// </summary>
        public string SaveName
        {
            get { return id.ToString(); }
        }

        public ItemFloat Clone()
        {
            return new ItemFloat(this);
        }

        /// <summary>
        /// With Count 2.5, Floor gives 2, Ceil gives 3, and Round gives 2, because Mathf.RoundToInt
        /// sends halves to the even integer.
        /// </summary>
        public Item Floor()
        {
            return new Item(Data, Mathf.FloorToInt(Count));
        }

        public Item Ceil()
        {
            return new Item(Data, Mathf.CeilToInt(Count));
        }

        public Item Round()
        {
            return new Item(Data, Mathf.RoundToInt(Count));
        }
    }
}
