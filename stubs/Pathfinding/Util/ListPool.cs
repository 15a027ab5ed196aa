// Stand-in for A* Pathfinding's ListPool: reuses cleared lists instead of allocating new ones.
using System;
using System.Collections.Generic;

namespace Pathfinding.Util
{
    public static class ListPool<T>
    {
        static readonly List<List<T>> pool = new List<List<T>>();
        static readonly HashSet<List<T>> inPool = new HashSet<List<T>>();

        /// <summary>
        /// An empty list, from the pool when it holds one.
        /// </summary>
        public static List<T> Claim()
        {
            lock (pool)
            {
                if (pool.Count > 0)
                {
                    List<T> list = pool[pool.Count - 1];
                    pool.RemoveAt(pool.Count - 1);
                    inPool.Remove(list);
                    return list;
                }
            }
            return new List<T>();
        }

        /// <summary>
        /// Clears the list and keeps it for a later Claim; the caller must not use it afterwards.
        /// </summary>
        public static void Release(List<T> _list)
        {
            if (_list == null)
            {
                return;
            }
            lock (pool)
            {
                if (!inPool.Add(_list))
                {
                    throw new InvalidOperationException("You are trying to pool a list twice. Please make sure that you only pool it once.");
                }
                _list.Clear();
                pool.Add(_list);
            }
        }
    }
}
