/*
 * Spawns enemies on random map blocks from the current dungeon's data under three schedules: a
 * start wave run by GameStartSpawnEnemy, plus day and night schedules that Update advances by the
 * current period. Each due round tries spawnCount enemies, shows a pooled ground effect for each,
 * and creates the enemy after delayTime in a coroutine that rolls a weighted type and level. The
 * game controller's enemy count caps all spawning. Grass blocks and a per-block wolf flag, keyed
 * by instance ID, are also kept here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;





public class HLSpawnEnemyController : HLSingleton<HLSpawnEnemyController> 
{

    public struct SpawnEnemyData
    {
        public float spawnInterval;
        public int spawnCount;
        public int spawnRound;
        public List<int> enemyWeighList;
        public int allWeigh;
        public int curRound;
        public float nextSpawnTime;
        public float lifeTime;

        public SpawnEnemyData(float interval, int count, int round, List<int> weighList,int weigh, int cRound, float nextTime, float elapsed)
        {
            spawnInterval = interval;
            spawnCount = count;
            spawnRound = round;
            enemyWeighList = weighList;
            allWeigh = weigh;
            curRound = cRound;
            nextSpawnTime = nextTime;
            lifeTime = elapsed;
        }
    }

    /// <summary>
    /// Shares indexes with the weight lists, so weight i selects enemyList[i] at level enemyLv[i].
    /// </summary>
    List<int> enemyList;
    List<int> enemyLv;
    //关卡赛季
    string season;

    public GameObject particle;
    

    /// <summary>
    /// SetSpawnType writes these and InstanceEnemy reads them right after; -1 and level 1 are used
    /// when the picked index is outside the lists.
    /// </summary>
    private int enemyId = -1;
    private int enemyLevel = 1;
    public float delayTime = 1.0f;

    SpawnEnemyData gameStartSpawnData;
    SpawnEnemyData daySpawnData;
    SpawnEnemyData nightSpawnData;
    //所有草地板块
    public List<Transform> allGrass = new List<Transform>();
    //记录草地板块是否有大灰狼
    public Dictionary<int, bool> grassHasWolfDic = new Dictionary<int, bool>();
    private void Awake()
    {
        Dungeon.DungeonData curData = Singleton<CutSceneManager>.Instance.GetCurDungeonData;
        int dayWeigh = GetAllWeigh(curData.dayEnemyPrefabWeightList);
        int nightWeigh = GetAllWeigh(curData.nightEnemyPrefabWeightList);
        enemyList = curData.EnemyPrefabList;
        enemyLv = curData.Level;
        season = curData.season;
        // Start wave has interval 0 and nextSpawnTime 0, so one call spawns a round as soon as any
        // time has elapsed, with StartEnemyLimit enemies.
        gameStartSpawnData = new SpawnEnemyData(0, curData.StartEnemyLimit, 1, curData.StartEnemyWeigh, GetAllWeigh(curData.StartEnemyWeigh), 0, 0, 0);

        daySpawnData = new SpawnEnemyData(curData.daySpawnInterval, curData.daySpawnCount,
            curData.daySpawnRound, curData.dayEnemyPrefabWeightList, dayWeigh, 0, curData.daySpawnInterval, 0);
        nightSpawnData = new SpawnEnemyData(curData.nightSpawnInterval, curData.nightSpawnCount,
            curData.nightSpawnRound, curData.nightEnemyPrefabWeightList,nightWeigh,0, curData.nightSpawnInterval,0);
    }

    /// <summary>
    /// Call once, after the map controller has filled allGrounds; a second call re-adds the grass
    /// and Dictionary.Add throws on the repeated instance ID.
    /// </summary>
    public void InitAllGrassList()
    {
        List<Transform> grounds = HLSingleton<HLMapController>.Instance.allGrounds;
        //筛选草地方块
        for (int i = 0; i < grounds.Count; i++)
        {
            if (grounds[i].tag == "GrassBlock")
            {

                allGrass.Add(grounds[i]);

            }
        }
        //生成草地板块 及 状态的bool，  key（当前属性的唯一标记） = instanceID ;
        for (int i = 0; i < allGrass.Count; i++)
        {
            int instanceId = allGrass[i].GetInstanceID();
            grassHasWolfDic.Add(instanceId, false);
        }
    }



    /// <summary>
    /// 计算全部weigh
    /// </summary>
    private int GetAllWeigh(List<int> list)
    {
        int allWeigh = 0;
        for (int i = 0; i < list.Count; i++)
        {
            allWeigh += list[i];
        }
        return allWeigh;
    }


    /// <summary>
    /// 计算权重
    /// </summary>
    private void SetSpawnType(SpawnEnemyData data)
    {
        // Subtracts each weight from the roll until it goes negative: weights 50, 30 and 20 with a
        // roll of 65 give 15, then -15, which picks index 1. If none goes negative, the previous
        // enemyId and enemyLevel stay.
        int weight = HLUtil.Random(0, data.allWeigh);

        //下标
        for (int i = 0; i < data.enemyWeighList.Count; i++)
        {
            weight -= data.enemyWeighList[i];
            if (weight < 0)
            {
                if (i >= enemyList.Count)
                {
                    Debug.LogError("spawn enemy list without range");
                    enemyId = -1;
                }
                else
                {
                    enemyId = enemyList[i];
                }

                if (i >= enemyLv.Count)
                {
                    Debug.LogError("spawn enemy level without range");
                    enemyLevel = 1;
                }
                else
                {
                    enemyLevel = enemyLv[i];
                }
                break;
            }
        }
    }



    public void GameStartSpawnEnemy()
    {
        SpawnEnemy(ref gameStartSpawnData);
    }

    //begin spawn
    public void DaySpawnEnemyBegin()
    {
        // Lets a new day run its rounds again, the first one interval after this call.
        daySpawnData.curRound = 0;
        daySpawnData.lifeTime = 0;
        daySpawnData.nextSpawnTime = daySpawnData.spawnInterval;
    }

    public void NightSpawnEnemyBegin()
    {
        nightSpawnData.curRound = 0;
        nightSpawnData.lifeTime = 0;
        nightSpawnData.nextSpawnTime = nightSpawnData.spawnInterval;
    }

    private void Update()
    {

        if (HLSingleton<HLDayNightController>.Instance.GetPaused() == true || HLSingleton<HLGameController>.Instance.GameStart == false)
        {
            return;
        }

        if (HLSingleton<HLGameController>.Instance.isGamePause)
        {
            return;
        }
        if (HLSingleton<HLDayNightController>.Instance._PeriodOfDay == HLDayNightController.PeriodOfDayType.Night)
        {
            // Passed by ref because SpawnEnemyData is a struct; a copy would drop the per-frame
            // timer and round updates.
            SpawnEnemy(ref nightSpawnData);
        }
        else
        {
            SpawnEnemy(ref daySpawnData);
        }
        
    }


    private void SpawnEnemy(ref SpawnEnemyData data)
    {
        data.lifeTime += Time.deltaTime;

        if (data.lifeTime > data.nextSpawnTime)
        {
            // curRound runs from 0 to spawnRound inclusive, so a spawnRound of 2 allows three
            // rounds.
            if (data.curRound > data.spawnRound)
            {
                return;
            }

            
            for (int i = 0; i < data.spawnCount; i++)
            {
                // Hitting the cap returns before curRound++, so the interrupted round is not
                // counted and runs again once due.
                if(HLSingleton<HLGameController>.Instance.SpawnEnemyCountIsMax())
                {
                    return;
                }

                GameObject spawn = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("guaiwuchusheng").gameObject;
                ParticleSystem[] particles = spawn.GetComponentsInChildren<ParticleSystem>();
                
                for (int j = 0; j < particles.GetLength(0); j++)
                {
                    particles[j].Play();
                }
                GameObject block = HLSingleton<HLMapController>.Instance.GetRandomBlock();
                //生成
                if (block != null)
                {
                    // Puts the effect just above ground at y 0.01, despawns it after its duration
                    // and queues an enemy on the block after delayTime.
                    Vector3 effectPos = block.transform.position;
                    effectPos.y = 0.01f;
                    spawn.transform.position = effectPos;
                    ParticleSystem ps = spawn.GetComponent<ParticleSystem>();
                    ps.Play();
                    StartCoroutine(DespawnParticle(ps));
                    HLSingleton<HLSceneController>.Instance.AddObject(spawn, HLSceneController.LayerType.GroundEffect);
                    StartCoroutine(InstanceEnemy(data, block.transform.position, delayTime));


                    // The next round is due one interval after the last successful spawn; if no
                    // block is found, the time is not moved, so the next frame runs another round.
                    data.nextSpawnTime = data.lifeTime + data.spawnInterval;

                    HLSingleton<HLGameController>.Instance.CurSpawnEnemyCount++;
                }
            }
            data.curRound++;
        }
    }


    private IEnumerator DespawnParticle(ParticleSystem p)
    {
        yield return new WaitForSeconds(p.duration);
        PathologicalGames.PoolManager.Pools["ParticlePool"].Despawn(p.transform);
    }



    /// <summary>
    /// Receives data as a copy, which is enough because only its weights and total are read; the
    /// type is rolled when the delay ends, not when the effect appears.
    /// </summary>
    private IEnumerator InstanceEnemy(SpawnEnemyData data, Vector3 pos, float delay)
    {
        yield return new WaitForSeconds(delay);
        SetSpawnType(data);
        GameObject enemy = HLSingleton<HLEnemyDataController>.Instance.InitEnemyData(enemyId, enemyLevel, season);
        
        if (enemy != null)
        {
            enemy.transform.position = pos;
            HLSingleton<HLSceneController>.Instance.AddObject(enemy, HLSceneController.LayerType.Enemy);
        }
    }

    public void ModifyGrassHasWolf(int instanceId, bool inGrass)
    {
        // The indexer adds an entry for an unknown instance ID instead of throwing.
        grassHasWolfDic[instanceId] = inGrass;
    }
}
