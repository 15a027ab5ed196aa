// Stand-in for UnityEngine's PropertyName, IExposedPropertyTable and ExposedReference<T>: a reference from an asset to a scene object, resolved by name through an IExposedPropertyTable, else its default value.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct PropertyName : IEquatable<PropertyName>
    {
        [SerializeField] private string m_Name;

        public bool Equals(PropertyName other)
        {
            return (m_Name ?? "") == (other.m_Name ?? "");
        }

        public override bool Equals(object other)
        {
            return other is PropertyName p && Equals(p);
        }

        public override int GetHashCode()
        {
            return (m_Name ?? "").GetHashCode();
        }

        public override string ToString()
        {
            return m_Name ?? "";
        }
    }

    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        /// <summary>The table's object under exposedName when it has one, else defaultValue.</summary>
        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                bool valid;
                Object value = resolver.GetReferenceValue(exposedName, out valid);
                if (valid) return value as T;
            }
            return defaultValue as T;
        }
    }
}
