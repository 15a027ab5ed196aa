// Stand-in for PathologicalGames' SpawnPoolsDict: the SpawnPools by name; a pool adds itself in Awake and leaves on destroy.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string _poolName]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(_poolName, out pool))
                {
                    throw new KeyNotFoundException(string.Format("A Pool with the name '{0}' not found. \nPools={1}", _poolName, string.Join(", ", pools.Keys)));
                }
                return pool;
            }
        }

        /// <summary>
        /// Creates a GameObject "{name}Pool" holding a new SpawnPool, which registers itself.
        /// </summary>
        public SpawnPool Create(string _poolName)
        {
            var owner = new GameObject(_poolName + "Pool");
            var pool = owner.AddComponent<SpawnPool>();
            // Awake has named and registered the pool already; this covers a pool whose Awake has
            // not run.
            if (!pools.ContainsKey(_poolName))
            {
                pool.poolName = _poolName;
                Add(pool);
            }
            return pool;
        }

        public bool ContainsKey(string _poolName)
        {
            return pools.ContainsKey(_poolName);
        }

        public bool TryGetValue(string _poolName, out SpawnPool _spawnPool)
        {
            return pools.TryGetValue(_poolName, out _spawnPool);
        }

        internal void Add(SpawnPool _spawnPool)
        {
            SpawnPool existing;
            if (pools.TryGetValue(_spawnPool.poolName, out existing))
            {
                if (existing != _spawnPool)
                {
                    Debug.LogError(string.Format("A pool with the name '{0}' already exists. This should only happen if a SpawnPool with this name is added to a scene twice.", _spawnPool.poolName));
                }
                return;
            }
            pools.Add(_spawnPool.poolName, _spawnPool);
        }

        internal void Remove(SpawnPool _spawnPool)
        {
            SpawnPool existing;
            if (pools.TryGetValue(_spawnPool.poolName, out existing) && existing == _spawnPool)
            {
                pools.Remove(_spawnPool.poolName);
            }
        }
    }
}
