using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// The component manager of one database, made the first time the database asks for it.
    /// </summary>
    public class DBComponentManager : ScriptableObject
    {
        [SerializeField]
        private Database owner;

        public static DBComponentManager Create(Database _owner)
        {
            DBComponentManager manager = CreateInstance<DBComponentManager>();
            manager.owner = _owner;
            return manager;
        }
    } // class DBComponentManager
} // namespace Mimenia.SDK
