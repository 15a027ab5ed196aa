using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Marks a settings field that is the same for the whole category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SettingCategoryGlobalAttribute : Attribute
    {
    } // class SettingCategoryGlobalAttribute

    /// <summary>
    /// A component kind: makes the settings that each entry keeps for it, and the data that each entity keeps.
    /// </summary>
    public abstract class ComponentBase<TSettings, TData> : ScriptableObject, iComponent
        where TSettings : ComponentSettingsBase
        where TData : ComponentData<TSettings>, new()
    {
        private readonly Dictionary<string, TSettings> defaults = new Dictionary<string, TSettings>();

        public abstract string NameShort();

        public abstract string NameFull();

        public iComponentSettings MakeSettings(DatabaseEntry _entry, Database _database, string _category)
        {
            TSettings settings = Instantiate((TSettings)GetDefaults(_category));
            settings.Owner = this;
            return settings;
        }

        public iComponentSettings DuplicateSettings(iComponentSettings _settings, DatabaseEntry _entry)
        {
            TSettings settings = Instantiate((TSettings)_settings);
            settings.Owner = this;
            return settings;
        }

        /// <summary>
        /// The settings that new entries of a category start with.
        /// </summary>
        public iComponentSettings GetDefaults(string _category)
        {
            TSettings settings;
            if (!defaults.TryGetValue(_category, out settings))
            {
                settings = CreateInstance<TSettings>();
                settings.Owner = this;
                defaults.Add(_category, settings);
            }
            return settings;
        }

        public iComponentData CreateData(EntityBase _entity)
        {
            TData data = new TData();
            data.Attach(_entity, _entity.GetSettings<TSettings>() ?? (TSettings)GetDefaults(_entity.EntityData.GetCategoryKey()), NameShort());
            return data;
        }
    } // class ComponentBase

    /// <summary>
    /// What an entity keeps for one component, with the entry's settings of that component.
    /// </summary>
    public abstract class ComponentData<TSettings> : iComponentData where TSettings : ComponentSettingsBase
    {
        public EntityBase Entity { get; private set; }
        public TSettings Settings { get; private set; }
        public string Name { get; private set; }

        internal void Attach(EntityBase _entity, TSettings _settings, string _name)
        {
            Entity = _entity;
            Settings = _settings;
            Name = _name;
            OnAttach();
        }

        protected virtual void OnAttach()
        {
        }

        public virtual JsonObject Serialize()
        {
            return null;
        }

        public virtual void Deserialize(JsonObject _data)
        {
        }
    } // class ComponentData
} // namespace Mimenia.SDK.Entities
