/*
 * A visible trap that rolls against its activation probability when triggered. If the roll passes,
 * it spawns a random number of enemies from the prefab controller on a circle around itself. Reset
 * destroys the spawned enemies before clearing the triggered state.
 */
using UnityEngine;

// trap created by chest
public class HLChestTrap : HLVisibleTrap
{
    public HLPrefabController.HLPrefabType _EnemyType;
    public int _MaxSpawnCount;
    public int _MinSpawnCount;
    public float _SpawnRadius;

    System.Collections.Generic.List<GameObject> _SpawnedEnemy;

    void Awake()
    {
        _SpawnedEnemy = new System.Collections.Generic.List<GameObject>();
    }

    public override void Trigger()
    {
        base.Trigger();
       
        // Random.Range with int arguments returns 0 to 99, so _ActiveProbability works as a
        // percentage; e.g. 30 lets rolls 0 to 30 through, 31 of 100 values.
        float random = Random.Range(0, 100);
        if (random > _ActiveProbability)
        {
            return;
        }

        // The int overload excludes its maximum, hence the +1; e.g. limits 2 and 4 give 2, 3 or 4
        // enemies.
        int spawnCount = Random.Range(_MinSpawnCount, _MaxSpawnCount + 1);
        for (int i = 0; i < spawnCount; ++i)
        {
            GameObject enemy;
            enemy = HLSingleton<HLPrefabController>.Instance.GetInstance(_EnemyType);
            if (enemy != null)
            {
                // random the enemy position.
                float degrees = Random.Range(0, 360);
                // Every enemy sits exactly _SpawnRadius from the trap, at a random whole-degree
                // angle about the vertical axis.
                Vector3 direction = new Vector3(_SpawnRadius, 0, 0);
                direction = Quaternion.AngleAxis(degrees, Vector3.up) * direction;
                Vector3 pos = transform.position;
                pos += direction;

                enemy.transform.position = pos;

                _SpawnedEnemy.Add(enemy);
            }
        }

    }

    public override void Reset()
    {
        foreach (GameObject enemy in _SpawnedEnemy)
        {
            Destroy(enemy);
        }

        base.Reset();
    }   

}
