/*
 * Base type for database entries that hold one settings object per component in ComponentList,
 * matched by the components' NameShort. SettingsList rebuilds that list only while isChanged is
 * set. It drops settings that are null or whose component is gone, creates settings for components
 * that lack one, then clears the flag and marks the asset dirty. SetChanged sets the flag and
 * rebuilds at once, and SetChangedCategory does the same for every entry in the owner's matching
 * category. Duplicate asks each setting's owning component to copy that setting for the new entry.
 */
using System;
using System.Collections.Generic;
using Candlelight;
using Mimenia.SDK.Entities;
using UnityEngine;

public abstract class DatabaseEntry : ScriptableObject, IPropertyBackingFieldCompatible, ICloneable
{
    public Sprite icon;

    [SerializeField] private Database owner= null;
    public abstract EntryTypes Type { get; }

    public abstract List<ScriptableObject> ComponentList();

    public abstract string GetCategoryKey();
    public abstract byte GetCategoryID();
    public abstract void SetCategory(byte _categoryID);

    public int id = -1;

    [SerializeField] protected bool isChanged = true;
    [SerializeField] public List<ComponentSettingsBase> settingsList = new List<ComponentSettingsBase>();

    public Database Owner
    {
        get
        {
            // The owner is looked up once through EditorTools.FindOfType and cached in the
            // serialized field.
            if (owner == null)
            {
                owner = EditorTools.FindOfType<Database>(this);
            }
                
            return owner;
        }
        set { owner = value; }
    }

    public bool IsChanged
    {
        get { return isChanged; }
    }

    public void SetChanged()
    {
        isChanged = true;
        SettingsList();
    }

    public void SetChangedCategory()
    {
        // The byte id is mapped back to a key by the owner's GetCategory, so this includes the
        // current entry itself.
        foreach (var entry in Owner.GetByCategory(GetCategoryID()))
        {
            entry.SetChanged();
        }
    }

    public virtual void Init()
    {
        
    }

    protected void SettingsFree()
    {
        // Each setting is destroyed before the list is cleared, so a later SettingsList call
        // starts from nothing. OnDestroy relies on this.
        foreach (var setting in settingsList)
        {
            setting.Destroy();
        }
        settingsList.Clear();
    }

    public virtual DatabaseEntry Duplicate(int _newID)
    {
        DatabaseEntry ret = Instantiate(this);
        ret.id = _newID;
        // The name is the full type name followed by the id, e.g. type Foo with id 12 gives
        // "Foo12".
        ret.name = GetType() + _newID.ToString();
        // Replaced before filling, so the copy's settings come only from DuplicateSettings below
        // and not from whatever Instantiate carried over.
        ret.settingsList = new List<ComponentSettingsBase>();
        foreach (var setting in settingsList)
        {
            iComponentSettings _set = setting.Owner.DuplicateSettings(setting, ret);
            ret.settingsList.Add((ComponentSettingsBase) _set);

        }
        return ret;
    }

    public void ApplyGlobals()
    {

        GUI.changed = true;
        foreach (var comp in ComponentList())
        {
            ((iComponent)comp).GetDefaults(GetCategoryKey()).OnGUIChanged();
        }
    }

    public List<ComponentSettingsBase> SettingsList()
    {
        if (!isChanged) return settingsList;
        var compList = ComponentList();
        // A null list returns early with isChanged still set, so the next call tries the rebuild
        // again.
        if (compList == null) return settingsList;
        
        // Walks backwards so that RemoveAt does not shift items that have not been visited yet.
        for (int i = settingsList.Count - 1; i >= 0; i--)
        {
            var setting = settingsList[i];
            if (setting == null || compList.Find(t => ((iComponent) t).NameShort() == setting.Owner.NameShort()) == null)
            {
                // Null slots are removed without a Destroy call. Live settings whose component is
                // no longer listed are destroyed first.
                if(setting != null)
                setting.Destroy();
                settingsList.RemoveAt(i);
            }
        }
        foreach (var t in compList)
        {
            var comp = (iComponent) t;
            // When two settings share a NameShort, Find returns the first one and no new setting
            // is made.
            var setting = settingsList.Find(t1 => t1.Owner.NameShort() == comp.NameShort());
            if (setting != null)
            {
                continue;
            }
            setting = (ComponentSettingsBase) comp.MakeSettings(this, Owner, GetCategoryKey());
            settingsList.Add(setting);
        }
        // Cleared only after both passes, so a throw from MakeSettings leaves the entry marked as
        // changed.
        isChanged = false;
        EditorTools.SetDirtySafe(this);
        return settingsList;
    }

    protected virtual void OnDestroy()
    {
        SettingsFree();
    }

    public ComponentSettingsBase GetSettings(iComponent _component)
    {
        return settingsList.Find(t => t.Owner.NameShort() == _component.NameShort());
    }

    public TSettingsType GetSettings<TSettingsType>() where TSettingsType : ComponentSettingsBase
    {
        // Matches the exact runtime type, so a settings object of a subclass of TSettingsType is
        // not returned.
        return (TSettingsType) settingsList.Find(t => t.GetType() == typeof (TSettingsType));
    }

    public object Clone()
    {
        return this;
    }

    public override int GetHashCode()
    {
        // The hash depends only on id, so entries with equal ids hash the same.
        // GetSerializedPropertiesHash returns this same value.
        return id.GetHashCode();
    }

    public int GetSerializedPropertiesHash()
    {
        return GetHashCode();
    }
}
