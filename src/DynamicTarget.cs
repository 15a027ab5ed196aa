/*
 * Registers each enabled DynamicTarget, both in a flat list and grouped by its Name, and raises
 * static and per-instance events when one is enabled or disabled. Find returns the group's live
 * list, or null if that name never registered; a group emptied by disabling stays as an empty
 * list.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using JetBrains.Annotations;
using UnityEngine;

public class DynamicTarget : MonoBehaviour
{
    public static List<DynamicTarget> Existing = new List<DynamicTarget>();
    public StringHashed Name = "testTarget";
    private static Dictionary<string, List<DynamicTarget>> Links = new Dictionary<string, List<DynamicTarget>>();

    [CanBeNull]
    public static List<DynamicTarget> Find(string _name)
    {
        List<DynamicTarget> found;
        return Links.TryGetValue(_name, out found) ? found : null;
    }
    
    public static event Action<DynamicTarget> OnEnabled;
    public static event Action<DynamicTarget> OnDisabled;
    public event Action<DynamicTarget> OnThisEnabled;
    public event Action<DynamicTarget> OnThisDisabled;

    void OnEnable()
    {
        Existing.Add(this);
        List<DynamicTarget> links = Links.GetOrNew(Name);
        links.Add(this);
        OnEnabled.Execute(this);
        OnThisEnabled.Execute(this);
    }

    void OnDisable()
    {
        Existing.Remove(this);
        List<DynamicTarget> links = Links.GetOrNew(Name);
        links.Remove(this);
        OnDisabled.Execute(this);
        OnThisDisabled.Execute(this);
    }
}
