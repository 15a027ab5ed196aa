using System;
using UnityEngine;

/// <summary>
/// A type kept by its name, so that a serialized field can name a class.
/// </summary>
[Serializable]
public class TypeSerialized
{
    [SerializeField]
    private string typeName;

    /// <summary>The named type; null when no type has the name.</summary>
    public Type Type
    {
        get { return Type.GetType(typeName); }
    }

    public static implicit operator Type(TypeSerialized _type)
    {
        return _type.Type;
    }
}

/// <summary>
/// The inspector lists only the types derived from the given one for a TypeSerialized field.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TypeSerialisedFilterAttribute : Attribute
{
    public readonly Type BaseType;

    public TypeSerialisedFilterAttribute(Type _baseType)
    {
        BaseType = _baseType;
    }
}
