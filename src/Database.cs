/*
 * Keeps a registry of Database assets keyed by runtime type, and gives id, name and category
 * lookups over a list of DatabaseEntry objects. The constructor registers each new instance under
 * its own runtime type, and GetFirstInstance looks up exactly typeof(T), so an instance of a
 * derived type is not found through a base T. The indexer uses positions in sortedEntries first
 * and falls back to a search of entries. maxID is computed from entries on first use and cached in
 * a serialized field.
 */
using Candlelight;
using UnityEngine;
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;

[AttributeUsage(AttributeTargets.Field)]
public class DatabaseEntryFilterAttribute : PropertyAttribute
{
    public string Category;

    public DatabaseEntryFilterAttribute()
    {
        Category = null;
    }

    public DatabaseEntryFilterAttribute(string _categoryName)
    {
        Category = _categoryName;
    }
}


[ExecuteInEditMode]
public abstract class Database : ScriptableObject
{
    private static Dictionary<Type, Database> instances = new Dictionary<Type, Database>();

    [SerializeField] private DBComponentManager _components;

    public abstract string GetCategory(byte _index);
    
    [SerializeField] protected DatabaseEntry[] sortedEntries = new DatabaseEntry[0];
    public List<DatabaseEntry> entries = new List<DatabaseEntry>();
    [SerializeField] protected int _maxID = -1;

    public Database()
    {
        instances.Replace(GetType(), this);
    }

    public static T GetFirstInstance<T>() where T : Database
    {
        return (T) instances.GetOrDefault(typeof (T));
    }

    public DBComponentManager Components
    {
        get
        {
            if (_components == null)
            {
                _components = DBComponentManager.Create(this);
                EditorTools.SetDirtySafe(this);
            }

            return _components;
        }
    }

    public DatabaseEntry this[int id]
    {
        get
        {
            // When IsInRange accepts the id, the array position is taken as the id. Otherwise
            // entries is scanned by id, which gives null if no entry matches.
            return sortedEntries.IsInRange(id) ? sortedEntries[id] : entries.Find(t => t.id == id);
        }
    }

    public DatabaseEntry First()
    {
        return entries.Count > 0 ? entries[0] : null;
    }

    public int GetIDByName(string pName)
    {
        DatabaseEntry ret = entries.Find(e => e.name.Equals(pName));
        return ret == null ? -1 : ret.id;
    }

    public DatabaseEntry GetEntryByName(string pName)
    {
        return entries.Find(e => e.name.Equals(pName));
    }

    public int count
    {
        get { return entries.Count; }
    }

    public int maxID
    {
        get
        {
            // A negative value means the cache is not yet filled. Once set, it is not recomputed
            // here when entries change.
            if (_maxID >= 0) return _maxID;
            _maxID = FindMaxID();
            return _maxID;
        }
    }

    protected int FindMaxID()
    {
        // Starts at 0, so an empty list or one with only negative ids yields 0 rather than -1.
        int maxID = 0;
        foreach (var entry in entries)
        {
            if (entry.id > maxID) maxID = entry.id;
        }

        return maxID;
    }

    public override int GetHashCode()
    {
        int result = base.GetHashCode();
        // Reading maxID may fill its cache as a side effect. For example, a max id of 7 with 3
        // entries adds 21.
        result += maxID*count;
        return result;
    }

    public List<DatabaseEntry> GetByCategory(byte _categoryIndex)
    {
        string cat = GetCategory(_categoryIndex);
        // Matches by string: an entry is kept when its GetCategoryKey equals the name GetCategory
        // gives for the index.
        return entries.FindAll(e => e.GetCategoryKey() == cat);
    }
}
