/*
 * Spawns pooled enemies and fills in their stats from table data. InitEnemyData checks the 1-based
 * id against the source table, stores the type, level and season in fields, and spawns the prefab
 * from the EnemyPool. It then resolves the season material name and calls Init with the matching
 * attribute row. The material must be resolved before the stats, because Init receives matName.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class HLEnemyDataController : HLSingleton<HLEnemyDataController> {

	private int enemyType;	

	private int enemyLv;
	
    private string season;

    private GameObject enemy;

    List<EnemyAttributeData.EnemyData> enemyDataList = new List<EnemyAttributeData.EnemyData>();
    List<EnemySourceData.SourceData> sourceList = new List<EnemySourceData.SourceData>();
    // Use this for initialization
    void Awake()
    {
        enemyDataList = Singleton<TableDataManager>.Instance.GetEnemyAttribute.enemyList;
        sourceList = Singleton<TableDataManager>.Instance.GetEnemySourceData.enemySourceList;
    }
    string matName = string.Empty;
    private void GetEnemyMaterial()
    {
        // An unrecognised season leaves the name empty.
        matName = string.Empty;
        //1 普通怪,2 速度怪,3 血怪
        if (season == "summer")
        {
            matName = sourceList[enemyType - 1].summer;
        }
        else if (season == "autumn")
        {
            matName = sourceList[enemyType - 1].autumn;
        }
        else if (season == "winter")
        {
            matName = sourceList[enemyType - 1].winter;
        }
        else if (season == "spring")
        {
            matName = sourceList[enemyType - 1].spring;
        }
    }

	private void GetEnemySource()
	{
		for (int i = 0; i < enemyDataList.Count; i++)
		{
			// The first row matching both type and level wins. With no match, an error is logged
			// but the spawned enemy is still returned, without Init being called.
			if(enemyType == enemyDataList[i].type && enemyLv == enemyDataList[i].level)
			{
				float speed = enemyDataList[i].speed;
				int life = enemyDataList[i].life;
				int attack = enemyDataList[i].attack;
				int exp = enemyDataList[i].exp;
                enemy.GetComponent<HLEnemy>().Init(life, speed, attack, exp, matName);
				return;
			}
		}
		Debug.LogError("spawn enemy without list " + enemyType + enemyLv + enemyDataList.Count);
    }

	public GameObject InitEnemyData(int id, int lv, string seasonName)
    {
        int index = id - 1;
        // An id of 0 or above the table size returns null and spawns nothing.
        if (sourceList.Count >= id && index >= 0)
        {
            enemyType = id;
            enemyLv = lv;
			season = seasonName;
           
            Debug.Log("spawn enemy is " + sourceList[index].res);

            enemy = PoolManager.Pools["EnemyPool"].Spawn(sourceList[index].res).gameObject;

            GetEnemyMaterial();
            GetEnemySource();
            return enemy;
        }
		return null;
	}
}
