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

        public bool ContainsKey(string poolName)
        {
            SpawnPool pool;
            return TryGetValue(poolName, out pool);
        }

        public bool TryGetValue(string poolName, out SpawnPool spawnPool)
        {
            if (pools.TryGetValue(poolName, out spawnPool) && spawnPool != null)
            {
                return true;
            }
            spawnPool = null;
            return false;
        }

        /// <summary>
        /// A new pool named poolName on a new GameObject named poolName + "Pool" (as the real
        /// Create does).
        /// </summary>
        public SpawnPool Create(string poolName)
        {
            GameObject owner = new GameObject(poolName + "Pool");
            return Create(poolName, owner);
        }

        /// <summary>A new pool named poolName on owner.</summary>
        public SpawnPool Create(string poolName, GameObject owner)
        {
            if (ContainsKey(poolName))
            {
                Debug.LogError("PoolManager: a pool named " + poolName + " already exists");
                return null;
            }
            // Pools register themselves in Awake, which runs inside AddComponent on an active
            // object; the name must be known by then.
            SpawnPool.nameForNextPool = poolName;
            try
            {
                SpawnPool pool = owner.AddComponent<SpawnPool>();
                pool.poolName = poolName;
                Add(pool);
                return pool;
            }
            finally
            {
                SpawnPool.nameForNextPool = null;
            }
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
