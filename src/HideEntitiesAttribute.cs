/*
 * Marker attribute for classes, at most one per class, carrying no data.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class HideEntitiesAttribute : Attribute
{
    public HideEntitiesAttribute()
    {
    }
}
