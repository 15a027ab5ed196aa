// Stand-in for PathologicalGames' SpawnPool: spawns clones of its prefabs (Object.Instantiate) and despawns them by deactivating them for reuse.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>
        /// Name under PoolManager.Pools; when empty, Awake takes the object's name without its
        /// "Pool" suffix.
        /// </summary>
        public string poolName = "";

        /// <summary>
        /// Prefab pools by prefab name.
        /// </summary>
        public readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        public Transform group
        {
            get { return transform; }
        }

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name.Replace("(Clone)", "");
                if (poolName.EndsWith("Pool") && poolName.Length > "Pool".Length)
                {
                    poolName = poolName.Substring(0, poolName.Length - "Pool".Length);
                }
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        /// <summary>
        /// Registers a prefab pool and creates its preloaded (inactive) instances.
        /// </summary>
        public void CreatePrefabPool(PrefabPool _prefabPool)
        {
            if (prefabPools.ContainsKey(_prefabPool.prefab.name))
            {
                Debug.LogError(string.Format("SpawnPool {0}: Prefab '{1}' is already in  SpawnPool", poolName, _prefabPool.prefab.name));
                return;
            }
            _prefabPool.spawnPool = this;
            prefabPools.Add(_prefabPool.prefab.name, _prefabPool);
            _prefabPool.PreloadInstances();
        }

        /// <summary>
        /// Spawns the registered prefab of that name; an unknown name throws.
        /// </summary>
        public Transform Spawn(string _prefabName)
        {
            PrefabPool prefabPool;
            if (!prefabPools.TryGetValue(_prefabName, out prefabPool))
            {
                throw new KeyNotFoundException(string.Format("A Prefab with the name '{0}' not found in SpawnPool {1}", _prefabName, poolName));
            }
            return Spawn(prefabPool.prefab);
        }

        public Transform Spawn(Transform _prefab)
        {
            return Spawn(_prefab, Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Spawns an instance of the prefab, creating its prefab pool on first use.
        /// </summary>
        public Transform Spawn(Transform _prefab, Vector3 _pos, Quaternion _rot)
        {
            PrefabPool prefabPool = null;
            foreach (var pool in prefabPools.Values)
            {
                if (pool.prefab == _prefab)
                {
                    prefabPool = pool;
                    break;
                }
            }
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(_prefab);
                CreatePrefabPool(prefabPool);
                if (prefabPool.spawnPool != this)
                {
                    return null;
                }
            }

            Transform inst = prefabPool.SpawnInstance(_pos, _rot);
            if (inst != null && inst.parent != group)
            {
                inst.SetParent(group, true);
            }
            return inst;
        }

        public bool IsSpawned(Transform _instance)
        {
            if (_instance == null)
            {
                return false;
            }
            foreach (var pool in prefabPools.Values)
            {
                if (pool.spawned.Contains(_instance))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deactivates the instance and keeps it for the next Spawn of its prefab.
        /// </summary>
        public void Despawn(Transform _instance)
        {
            foreach (var pool in prefabPools.Values)
            {
                if (pool.spawned.Contains(_instance))
                {
                    pool.DespawnInstance(_instance);
                    return;
                }
            }
            Debug.LogError(string.Format("SpawnPool {0}: {1} not found in SpawnPool", poolName, _instance == null ? "null" : _instance.name));
        }

        /// <summary>
        /// Despawns the instance after that many seconds of game time, unless it was deactivated
        /// (despawned) in the meantime.
        /// </summary>
        public void Despawn(Transform _instance, float _seconds)
        {
            StartCoroutine(DoDespawnAfterSeconds(_instance, _seconds));
        }

        IEnumerator DoDespawnAfterSeconds(Transform _instance, float _seconds)
        {
            GameObject go = _instance.gameObject;
            while (_seconds > 0f)
            {
                yield return null;
                if (go == null || !go.activeInHierarchy)
                {
                    yield break;
                }
                _seconds -= Time.deltaTime;
            }
            Despawn(_instance);
        }
    }
}
