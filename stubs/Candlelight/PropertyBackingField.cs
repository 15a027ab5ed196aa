// Stand-in for Candlelight's Property Backing Field: the attribute that ties a serialized field to its property, and the interface of values it can hold.
using System;
using UnityEngine;

namespace Candlelight
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyBackingFieldAttribute : PropertyAttribute
    {
        public PropertyBackingFieldAttribute(string _propertyName)
        {
            PropertyName = _propertyName;
        }

        public string PropertyName { get; private set; }
    }

    /// <summary>
    /// A reference type that a backing field may hold: it can be cloned and hashed by its
    /// serialized properties.
    /// </summary>
    public interface IPropertyBackingFieldCompatible : ICloneable
    {
        int GetSerializedPropertiesHash();
    }
}
