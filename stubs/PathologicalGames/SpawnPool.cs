// Stand-in for PathologicalGames' SpawnPool (not available here): a pool of prefab instances that Spawn reuses (or instantiates) and Despawn deactivates for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Set-up (stand-in API, as the inspector would): a SpawnPool component with poolName (blank
    /// = the GameObject's name) registers itself in PoolManager.Pools in Awake; AddPrefab(name,
    /// prefab) makes a prefab spawnable by name.
    /// Spawn reuses a despawned instance of the prefab, else instantiates a new one named
    /// prefab name + a 3-digit count; the instance is put under the pool's transform at the
    /// origin, activated and sent OnSpawned(pool) (BroadcastMessage). Despawn sends
    /// OnDespawned(pool), deactivates the instance and moves it back under the pool.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        readonly Dictionary<string, Transform> prefabsByName = new Dictionary<string, Transform>();

        readonly Dictionary<Transform, List<Transform>> spawnedByPrefab = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);

        readonly Dictionary<Transform, List<Transform>> despawnedByPrefab = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);

        readonly Dictionary<Transform, Transform> prefabOfInstance = new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);

        readonly Dictionary<Transform, int> createdCount = new Dictionary<Transform, int>(ReferenceEqualityComparer.Instance);

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        /// <summary>
        /// Stand-in API for the host (the inspector's prefab list of the real pool): makes prefab
        /// spawnable under name.
        /// </summary>
        public void AddPrefab(string name, Transform prefab)
        {
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": prefab " + name + " is null");
                return;
            }
            prefabsByName[name] = prefab;
            if (!spawnedByPrefab.ContainsKey(prefab))
            {
                spawnedByPrefab[prefab] = new List<Transform>();
                despawnedByPrefab[prefab] = new List<Transform>();
                createdCount[prefab] = 0;
            }
        }

        /// <summary>How many instances are spawned now.</summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (List<Transform> list in spawnedByPrefab.Values)
                {
                    Prune(list);
                    count += list.Count;
                }
                return count;
            }
        }

        public Transform Spawn(string prefabName)
        {
            Transform prefab = GetPrefab(prefabName);
            List<Transform> despawned = despawnedByPrefab[prefab];
            Prune(despawned);

            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
            }
            else
            {
                inst = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as Transform;
                int n = createdCount[prefab] + 1;
                createdCount[prefab] = n;
                inst.name = prefab.name + n.ToString("000");
                prefabOfInstance[inst] = prefab;
            }

            inst.SetParent(transform, true);
            inst.position = Vector3.zero;
            inst.rotation = Quaternion.identity;
            spawnedByPrefab[prefab].Add(inst);
            inst.gameObject.SetActive(true);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        /// <summary>Whether instance was spawned by this pool and is not despawned.</summary>
        public bool IsSpawned(Transform instance)
        {
            if (instance == null)
            {
                return false;
            }
            Transform prefab;
            return prefabOfInstance.TryGetValue(instance, out prefab) && spawnedByPrefab[prefab].Contains(instance);
        }

        /// <summary>Returns instance to the pool; logs an error when this pool did not spawn it.</summary>
        public void Despawn(Transform instance)
        {
            if (!IsSpawned(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
                return;
            }
            Transform prefab = prefabOfInstance[instance];
            spawnedByPrefab[prefab].Remove(instance);
            despawnedByPrefab[prefab].Add(instance);
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            if (instance.parent != transform)
            {
                instance.SetParent(transform, false);
            }
        }

        /// <summary>Despawns every spawned instance.</summary>
        public void DespawnAll()
        {
            List<Transform> all = new List<Transform>();
            foreach (List<Transform> list in spawnedByPrefab.Values)
            {
                Prune(list);
                all.AddRange(list);
            }
            foreach (Transform instance in all)
            {
                Despawn(instance);
            }
        }

        Transform GetPrefab(string prefabName)
        {
            Transform prefab;
            if (!prefabsByName.TryGetValue(prefabName, out prefab))
            {
                throw new KeyNotFoundException("SpawnPool " + poolName + " has no prefab named \"" + prefabName + "\"");
            }
            return prefab;
        }

        /// <summary>Drops instances that were destroyed outside the pool.</summary>
        static void Prune(List<Transform> list)
        {
            list.RemoveAll(t => t == null);
        }
    }
}
