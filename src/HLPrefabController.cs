/*
 * Creates scene instances from prefab type values by mapping each type to a file name under a
 * Resources Prefabs folder. Awake pairs the two inspector lists by index into a lookup, and
 * GetInstance depends on that lookup having been built.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLPrefabController : HLSingleton<HLPrefabController>
{
    public enum HLPrefabType
    {
        None,
        Resource,
        Detector,
        ResourceFlag,
        Drill,
        EnemySentinel,
        EnemyChaser,
        EnemyFrog,
        EnemyChaseFrog,
        UIHeart,
        EnergySphere,
        EnemyChaseSnail,
        FirstAidSphere,
        EnemyChaseWolf
    };
    public GameObject _ResourcePrefab;
    public GameObject _DetectorPrefab;
    public GameObject _ResourceFlagPrefab;
    public List<GameObject> useableItems = new List<GameObject>();

    public List<HLPrefabType> _PrefabTypes;
    public List<string> _PrefabFileNames;
    Dictionary<HLPrefabType, string> _PrefabDict;

    void Awake()
    {
        // The lists are parallel, so entry i of _PrefabTypes maps to entry i of _PrefabFileNames;
        // on a length mismatch the lookup is never built.
        if (_PrefabTypes.Count != _PrefabFileNames.Count)
        {
            Debug.LogError("ERROR! Prefab count not match! Check Prefab config first.");
            return;
        }
        _PrefabDict = new Dictionary<HLPrefabType, string>();
        for (int i = 0; i < _PrefabTypes.Count; i++)
        {
            // Add throws if the same type appears twice in _PrefabTypes.
            _PrefabDict.Add(_PrefabTypes[i], _PrefabFileNames[i]);
        }
    }

    public GameObject GetInstance(HLPrefabType type)
    {
        // A type with no configured file name throws KeyNotFoundException here; a file name such
        // as Drill would load Resources/Prefabs/Drill.
        string filename = _PrefabDict[type];
        return Instantiate(Resources.Load("Prefabs/"+filename, typeof(GameObject)))as GameObject;
    }
}
