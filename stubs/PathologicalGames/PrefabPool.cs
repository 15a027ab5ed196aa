// Stand-in for PathologicalGames' PrefabPool: the spawned and despawned instances of one prefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class PrefabPool
    {
        public Transform prefab;

        /// <summary>
        /// Instances made (inactive) when the pool is created.
        /// </summary>
        public int preloadAmount = 1;

        public SpawnPool spawnPool { get; internal set; }

        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform _prefab)
        {
            prefab = _prefab;
        }

        public int totalCount
        {
            get { return spawned.Count + despawned.Count; }
        }

        /// <summary>
        /// Reuses a despawned instance when there is one, else instantiates a new one; the instance
        /// is placed, activated and counted as spawned.
        /// </summary>
        public Transform SpawnInstance(Vector3 _pos, Quaternion _rot)
        {
            // Instances destroyed from outside are dropped from the lists.
            despawned.RemoveAll(t => t == null);
            spawned.RemoveAll(t => t == null);

            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
            }
            else
            {
                inst = SpawnNew(_pos, _rot);
            }
            spawned.Add(inst);
            inst.position = _pos;
            inst.rotation = _rot;
            inst.gameObject.SetActive(true);
            return inst;
        }

        internal void DespawnInstance(Transform _instance)
        {
            spawned.Remove(_instance);
            despawned.Add(_instance);
            _instance.gameObject.SetActive(false);
            if (spawnPool != null && _instance.parent != spawnPool.group)
            {
                _instance.SetParent(spawnPool.group, false);
            }
        }

        internal void PreloadInstances()
        {
            while (totalCount < preloadAmount)
            {
                Transform inst = SpawnNew(Vector3.zero, Quaternion.identity);
                inst.gameObject.SetActive(false);
                despawned.Add(inst);
            }
        }

        Transform SpawnNew(Vector3 _pos, Quaternion _rot)
        {
            var inst = Object.Instantiate(prefab, _pos, _rot);
            inst.name = prefab.name + (totalCount + 1).ToString("000");
            if (spawnPool != null)
            {
                inst.SetParent(spawnPool.group, true);
            }
            return inst;
        }
    }
}
