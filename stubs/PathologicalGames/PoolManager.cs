// Stand-in for PathologicalGames' PoolManager (not available here): the registry of the scene's spawn pools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Every live SpawnPool by its poolName.</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>
    /// The pools by name. A SpawnPool adds itself in Awake and removes itself when destroyed; a
    /// destroyed pool is never returned.
    /// </summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        /// <summary>The pool of that name; KeyNotFoundException when there is none.</summary>
        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool pool;
                if (!TryGetValue(key, out pool))
                {
                    throw new KeyNotFoundException("PoolManager: no pool named \"" + key + "\"");
                }
                return pool;
            }
        }

        private bool TryGetValue(string poolName, out SpawnPool spawnPool)
        {
            if (pools.TryGetValue(poolName, out spawnPool) && spawnPool != null)
            {
                return true;
            }
            spawnPool = null;
            return false;
        }

        internal void Add(SpawnPool pool)
        {
            SpawnPool existing;
            if (pools.TryGetValue(pool.poolName, out existing) && existing != null && existing != pool)
            {
                Debug.LogError("PoolManager: a pool named " + pool.poolName + " already exists");
                return;
            }
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool existing;
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out existing) && ReferenceEquals(existing, pool))
            {
                pools.Remove(pool.poolName);
            }
        }
    }
}
