/*
 * Keeps the list of entities on the map and saves and loads it. Entities join through Add and
 * leave through Remove, which records a removed default by its id. Serialize writes the entities,
 * those removed default ids, the last id handed out and the storage. Deserialize destroys the
 * current entities, recreates every default not listed as removed with its saved state, then
 * creates each saved entity that is no default.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mimenia.SDK.Saves.DataObjects;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    /// Сущности игрока на карте (Player.Entities). The map starts with the default entities; the save
    /// keeps every other entity, what was changed on the defaults, and which defaults are gone.
    /// </summary>
    public class PlayerEntities : PlayerStored
    {
        /// <summary>
        /// The new keyword hides the base class's members of the same names with this store's own.
        /// </summary>
        public new const string NameShort = "ent";
        public new const string NameFull = "Entities";

        /// <summary>
        /// On load each of these is recreated unless its ID is in removedDefaults.
        /// </summary>
        [Tooltip("Сущности, с которыми начинается карта")]
        public List<EntityDefaults> Defaults = new List<EntityDefaults>();

        private readonly List<EntityBase> entities = new List<EntityBase>();
        /// <summary>
        /// Ids of defaults taken off the map, so that loading does not put them back.
        /// </summary>
        private readonly List<int> removedDefaults = new List<int>();
        private readonly JsonArray storage = new JsonArray();
        /// <summary>
        /// The highest id known so far; NextId counts up from it.
        /// </summary>
        private int lastId;

        internal int NextId()
        {
            // Pre-increment, so with lastId at 7 the next entity gets 8 and lastId becomes 8.
            return ++lastId;
        }

        internal void Add(EntityBase _entity)
        {
            entities.Add(_entity);
            // Raising lastId to an added entity's own id keeps later NextId calls from handing
            // that id out again.
            lastId = Mathf.Max(lastId, _entity.ID);
        }

        internal void Remove(EntityBase _entity, bool _isClearing)
        {
            entities.Remove(_entity);
            // A default removed while the map is cleared is not recorded, so it comes back on the
            // next load.
            if (_entity.IsDefault && !_isClearing) removedDefaults.Add(_entity.ID);
        }

        /// <summary>
        /// Takes an entity off the map into the player's storage, where it is kept with the save.
        /// </summary>
        public void AddEntityInStorage(EntityBase _entity, bool _removeView)
        {
            JsonObject saved = _entity.Serialize();
            // An entity whose Serialize returns null is still destroyed but nothing of it is
            // stored.
            if (saved != null) storage.Add(saved);
            _entity.Destroy(false, _removeView);
        }

        public T GetEntity<T>() where T : EntityBase
        {
            foreach (EntityBase entity in entities)
            {
                // Matches derived types too and returns the first in the order entities were
                // added.
                if (entity is T) return (T)entity;
            }
            return null;
        }

        public EntityBase GetEntity(EntityData _data)
        {
            return entities.Find(e => e.EntityData == _data);
        }

        public List<EntityBase> GetEntities()
        {
            // A copy, so callers may add or remove entries without changing the map's list.
            return new List<EntityBase>(entities);
        }

        public List<T> GetEntities<T>() where T : EntityBase
        {
            List<T> result = new List<T>();
            foreach (EntityBase entity in entities)
            {
                if (entity is T) result.Add((T)entity);
            }
            return result;
        }

        public List<T> GetEntities<T>(EntityData _data) where T : EntityBase
        {
            return GetEntities<T>().FindAll(e => e.EntityData == _data);
        }

        public List<T> GetEntities<T>(EntityCategory _category) where T : EntityBase
        {
            return GetEntities<T>().FindAll(e => e.EntityData.Category == _category);
        }

        public ReadOnlyCollection<EntityBase> GetEntities(EntityData _data)
        {
            // FindAll builds a new list, so the read-only view is a snapshot of the moment.
            return entities.FindAll(e => e.EntityData == _data).AsReadOnly();
        }

        public List<EntityBase> GetEntities(EntityCategory _category)
        {
            return entities.FindAll(e => e.EntityData.Category == _category);
        }

        /// <summary>
        /// The entities of a category whose data carry every tag of the mask.
        /// </summary>
        public List<EntityBase> GetEntities(EntityCategory _category, int _tagMask)
        {
            // Every bit of the mask must be set: TagMask 0b101 passes mask 0b100 but not 0b110,
            // and mask 0 passes every entity of the category.
            return entities.FindAll(e => e.EntityData.Category == _category && (e.EntityData.TagMask & _tagMask) == _tagMask);
        }

        public override JsonObject Serialize()
        {
            JsonArray list = new JsonArray();
            foreach (EntityBase entity in entities)
            {
                JsonObject saved = entity.Serialize();
                if (saved != null) list.Add(saved);
            }
            // Entities whose Serialize returns null are left out of "e".
            return new JsonObject { { "e", list }, { "r", new JsonArray(removedDefaults.ConvertAll(i => (object)i)) }, { "n", lastId }, { "st", storage } };
        }

        /// <summary>
        /// Clears the map, puts the defaults back but those removed, and restores the saved entities.
        /// </summary>
        public override void Deserialize(JsonObject _data)
        {
            // Iterates a copy, so destruction may change the entity list without breaking the
            // loop.
            foreach (EntityBase entity in entities.ToArray())
            {
                entity.Destroy(true);
            }
            removedDefaults.Clear();
            foreach (object id in JSONHelper.Get(_data, "r", new JsonArray()))
            {
                removedDefaults.Add(id.Cast<int>());
            }
            // Read before any entity is created; Add then raises it if a created entity has a
            // higher id.
            lastId = JSONHelper.Get(_data, "n", 0);
            storage.Clear();
            storage.AddRange(JSONHelper.Get(_data, "st", new JsonArray()));
            Dictionary<int, JsonObject> saved = new Dictionary<int, JsonObject>();
            foreach (object item in JSONHelper.Get(_data, "e", new JsonArray()))
            {
                JsonObject json = (JsonObject)item;
                // Keyed by the saved "eId" (-1 when absent); of two saves with the same id the
                // later one wins.
                saved[JSONHelper.Get(json, "eId", -1)] = json;
            }
            foreach (EntityDefaults defaults in Defaults)
            {
                if (removedDefaults.Contains(defaults.ID)) continue;
                // A default is created with the save that has its ID, if there is one.
                EntityBase.Create(EntityDatabase.instance[defaults.Data], defaults.Position, saved.GetOrDefault(defaults.ID), this, defaults);
                // Dropping the matched save keeps the loop below from creating that entity a
                // second time.
                saved.Remove(defaults.ID);
            }
            foreach (JsonObject json in saved.Values)
            {
                // Saves whose "d" names no entity data are skipped.
                EntityData data = EntityDatabase.instance[JSONHelper.Get(json, "d", -1)];
                // A construction is saved in the BUILD state and comes back as one.
                if (data != null) EntityBase.Create(data, Vector3.zero, json, this, null, JSONHelper.Get(json, "s", 0) == (int)EntityState.BUILD ? typeof(EntityBuilder) : null);
            }
        }
    } // class PlayerEntities
} // namespace Mimenia.SDK.Entities
