using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// A component kind of the database entries (a ScriptableObject in a category's component list);
    /// it makes, copies and holds the defaults of the settings that each entry keeps for it.
    /// </summary>
    public interface iComponent
    {
        string NameShort();

        iComponentSettings MakeSettings(DatabaseEntry _entry, Database _database, string _category);

        iComponentSettings DuplicateSettings(iComponentSettings _settings, DatabaseEntry _entry);

        iComponentSettings GetDefaults(string _category);

        /// <summary>
        /// The data that an entity keeps for this component.
        /// </summary>
        iComponentData CreateData(EntityBase _entity);
    } // interface iComponent

    /// <summary>
    /// What one entity keeps for one of its components; saved under the component's short name.
    /// </summary>
    public interface iComponentData
    {
        EntityBase Entity { get; }

        string Name { get; }

        JsonObject Serialize();

        void Deserialize(JsonObject _data);
    } // interface iComponentData

    public interface iComponentSettings
    {
        void OnGUIChanged();
    } // interface iComponentSettings

    /// <summary>
    /// The settings that one database entry keeps for one component.
    /// </summary>
    public abstract class ComponentSettingsBase : ScriptableObject, iComponentSettings
    {
        [SerializeField]
        private ScriptableObject owner;

        public iComponent Owner
        {
            get { return owner as iComponent; }
            set { owner = value as ScriptableObject; }
        }

        public virtual void OnGUIChanged()
        {
        }

        public void Destroy()
        {
            DestroyImmediate(this);
        }
    } // class ComponentSettingsBase

    /// <summary>
    /// Editor helpers; in a running game nothing is marked dirty and assets are searched among the loaded ones.
    /// </summary>
    public static class EditorTools
    {
        public static void SetDirtySafe(Object _object)
        {
        }

        /// <summary>
        /// The loaded asset of type T that holds the given entry.
        /// </summary>
        public static T FindOfType<T>(DatabaseEntry _entry) where T : Database
        {
            foreach (T database in Resources.FindObjectsOfTypeAll<T>())
            {
                if (database.entries.Contains(_entry))
                {
                    return database;
                }
            }
            return null;
        }
    } // class EditorTools
} // namespace Mimenia.SDK.Entities
