// Stand-in for PathologicalGames' SpawnPool (not available here): a pool of prefab instances that Spawn reuses (or instantiates) and Despawn deactivates for reuse.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// Set-up (stand-in API, as the inspector would): a SpawnPool component with poolName (blank
    /// = the GameObject's name) registers itself in PoolManager.Pools in Awake; AddPrefab(name,
    /// prefab) makes a prefab spawnable by name. PoolManager.Pools.Create(name) makes both the
    /// GameObject and the pool.
    /// Spawn reuses a despawned instance of the prefab, else instantiates a new one named
    /// prefab name + a 3-digit count; the instance is put under the pool's transform (or the given
    /// parent), placed, activated and sent OnSpawned(pool) (BroadcastMessage). Despawn sends
    /// OnDespawned(pool), deactivates the instance and moves it back under the pool.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        internal static string nameForNextPool;

        public string poolName = "";

        /// <summary>When true the pool (and so its instances) survives scene loads.</summary>
        public bool dontDestroyOnLoad = false;

        readonly Dictionary<string, Transform> prefabsByName = new Dictionary<string, Transform>();

        readonly Dictionary<Transform, List<Transform>> spawnedByPrefab = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);

        readonly Dictionary<Transform, List<Transform>> despawnedByPrefab = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);

        readonly Dictionary<Transform, Transform> prefabOfInstance = new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);

        readonly Dictionary<Transform, int> createdCount = new Dictionary<Transform, int>(ReferenceEqualityComparer.Instance);

        /// <summary>The pool's prefabs by name.</summary>
        public IReadOnlyDictionary<string, Transform> prefabs
        {
            get { return prefabsByName; }
        }

        /// <summary>The transform that holds the instances.</summary>
        public Transform group
        {
            get { return transform; }
        }

        void Awake()
        {
            if (nameForNextPool != null)
            {
                poolName = nameForNextPool;
            }
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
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
            return Spawn(GetPrefab(prefabName), Vector3.zero, Quaternion.identity, group);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return Spawn(GetPrefab(prefabName), pos, rot, group);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            return Spawn(GetPrefab(prefabName), pos, rot, parent);
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": cannot spawn a null prefab");
                return null;
            }
            if (!spawnedByPrefab.ContainsKey(prefab))
            {
                AddPrefab(prefab.name, prefab);
            }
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
                inst = Object.Instantiate(prefab, pos, rot) as Transform;
                int n = createdCount[prefab] + 1;
                createdCount[prefab] = n;
                inst.name = prefab.name + n.ToString("000");
                prefabOfInstance[inst] = prefab;
            }

            inst.SetParent(parent != null ? parent : group, true);
            inst.position = pos;
            inst.rotation = rot;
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
            if (instance.parent != group)
            {
                instance.SetParent(group, false);
            }
        }

        /// <summary>Despawns instance after seconds (scaled time), if it is still spawned then.</summary>
        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance))
            {
                Despawn(instance);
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
