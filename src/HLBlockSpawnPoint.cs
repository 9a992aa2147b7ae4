/*
 * Night-only enemy spawner on a map block. Time accrues only at night, and each time it passes the
 * next spawn time while the global cap is not reached, a weighted type is rolled, placed here and
 * counted.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLBlockSpawnPoint : HLBlock {
	

	public HLPrefabController.HLPrefabType _SpawnType;

	public float _SpawnInterval;
	float _Lifetime;
	float _NextSpawnTime;

    public List<HLPrefabController.HLPrefabType> EnemyList;
    public List<int> EnemyWeighList;


    private void setSpawnType()
    {
        // Subtracts weights in order from a 0-100 roll: weights 60 and 40 with a roll of 70 give
        // 10, then -30, which picks index 1. If nothing goes negative, _SpawnType keeps its
        // previous value.
        int rand = HLUtil.Random(0, 100); 
        
        //下标
        for (int i = 0; i < this.EnemyWeighList.Count; i++)
        {
            rand -= this.EnemyWeighList[i];
            if (rand < 0)
            {
                this._SpawnType = this.EnemyList[i];
                return;
            }
        }
    }
	
	void Update()
    {

        if (HLSingleton<HLDayNightController>.Instance._PeriodOfDay == HLDayNightController.PeriodOfDayType.Night)
        {
            _Lifetime += Time.deltaTime;
            if (_Lifetime > _NextSpawnTime && !HLSingleton<HLGameController>.Instance.SpawnEnemyCountIsMax())
            {
                setSpawnType();
                GameObject enemy = HLSingleton<HLPrefabController>.Instance.GetInstance(_SpawnType);
                enemy.transform.position = transform.position;
                HLSingleton<HLSceneController>.Instance.AddObject(enemy, HLSceneController.LayerType.Enemy);
                _NextSpawnTime = _Lifetime + _SpawnInterval;
                HLSingleton<HLGameController>.Instance.CurSpawnEnemyCount++;
            }
        }
    }
}
