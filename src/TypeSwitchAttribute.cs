/*
 * An attribute that carries an array of Types for a field. The constructor keeps the given array
 * reference.
 */
using System;
using UnityEngine;

public class TypeSwitchAttribute : PropertyAttribute
{
    public Type[] types;

    public TypeSwitchAttribute(Type[] types)
    {
        this.types = types;
    }
}
