/*
 * Keeps an int as two serialized fields: an offset and a small signed byte taken from a fixed
 * cyclic table. Reads add the two back together, and every write through count draws a new byte.
 * Add, Dec, the operators and the conversions all go through count.
 */
using System;
using UnityEngine;

namespace Mimenia.SDK.Items
{
    [Serializable]
    public struct ProtectedValue
    {
        /// <summary>
        /// A struct constructor must assign every field, so both are zeroed before count splits the
        /// value.
        /// </summary>
        public ProtectedValue(int cnt)
        {
            Value = 0;
            cnt1 = 0;
            count = cnt;
        }

        [SerializeField] private int Value;
        [SerializeField] private sbyte cnt1;

        /// <summary>
        /// Shared by every instance and advanced before each read, so the first draw uses index 1,
        /// not 0.
        /// </summary>
        private static int _randomNum = 0;

        private static readonly sbyte[] _randomValues =
        {
            1, -51, 110, 51, 2, 92, 123, 23, 94, 97, 13, -55, -98, 53, 11, -80, -1, 1, 56, 14, -87, 23
        };

        private static sbyte random
        {
            get
            {
                _randomNum = (_randomNum + 1) % _randomValues.Length;
                return _randomValues[_randomNum];
            }
        }

        public int count
        {
            get { return Value + cnt1; }
            set
            {
                cnt1 = random;
                // If 10 is set and the byte drawn is -51, Value stores 61, and count reads 61 +
                // -51 = 10.
                Value = value - cnt1;
            }
        }

        public override string ToString()
        {
            return count.ToString();
        }

        public void Add(int cnt)
        {
            count += cnt;
        }

        public void Dec(int cnt)
        {
            count -= cnt;
        }

        #region operators

        /// <summary>
        /// Works on the copy passed in and returns that updated copy.
        /// </summary>
        public static ProtectedValue operator ++(ProtectedValue _value)
        {
            _value.count++;
            return _value;
        }

        public static ProtectedValue operator --(ProtectedValue _value)
        {
            _value.count--;
            return _value;
        }

        public static implicit operator Int32(ProtectedValue _value)
        {
            return _value.count;
        }

        public static implicit operator ProtectedValue(Int32 _value)
        {
            return new ProtectedValue(_value);
        }

        #endregion
    }
}
