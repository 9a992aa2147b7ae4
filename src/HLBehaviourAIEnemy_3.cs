/*
 * This runs an enemy's behaviour as a state machine. Update calls NextStep each frame, and
 * NextStep dispatches on Stat to handlers that give commands to the HLEnemy_3 on the same object.
 * SetStat stores the state together with an untyped payload: Chase and Attack cast it to the
 * target GameObject, while Move casts it to a Vector3 destination. Chasing turns into Attack when
 * the enemy is in range and off cooldown, and into RunAway when health drops to a threshold.
 * Marmot enemies burrow before they travel and surface at their destination or before attacking.
 * AISummon spawns weighted random prefabs on ground blocks near the enemy and then returns to
 * Idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HLBehaviourAIEnemy_3 : HLBehaviourAI
{
    public enum HLBehaviousAIEnemyStat_3
    {
        Idle,
        Chase,
        Attack,
        Charge,
        Move,
        pratolling,
        Jump,
        RunAway,
    }

    public float AttackDistance = 1.0f;
    public float AttackCD = 2f;
    public float MinPratrolCD = 2f;
    public float MaxPratrolCD = 5f;
    public float jumpSpeed;
    public GameObject Target;
    private HLEnemy_3 objController;
    private float lastAttack = 0;
    private float pratrolCD;
    private float nextPratrolTime;
    public Int32 MinPratrolDisdance;   //巡逻位置与出生点最小距离
    public Int32 MaxPratrolDisdance;   //巡逻位置与出生点最大距离
    private Vector3 destination;
    /// <summary>
    /// This list is parallel to SummonListWeigh: weight i belongs to entry i, so the weight list
    /// must be at least as long.
    /// </summary>
    public List<HLPrefabController.HLPrefabType> SummonList;
    public List<int> SummonListWeigh;
    public int MinCount;
    public int MaxCount;

    //逃跑
    public bool CanRunAway;
    /// <summary>
    /// Compared with objController.HPPercentage using &lt;=, so it must use the same scale as that
    /// value.
    /// </summary>
    public float RunAwayBloodPercent;
    public float RunAwayTime;
    //土拨鼠
    public bool underGround;
    /// <summary>
    /// Makes sure Burrow is requested once, and not again until OutGround has been issued, and the
    /// reverse.
    /// </summary>
    private bool startOutGround;
    //击飞
    public bool IsAttack;

    HLBehaviousAIEnemyStat_3 Stat;//当前状态  
    /// <summary>
    /// Holds the payload passed to SetStat. Chase and Attack expect a GameObject here and Move
    /// expects a Vector3; any other type fails the cast.
    /// </summary>
    object statData = null;//附加在状态上面的数据  
   
    void Awake()
    {
        Stat = HLBehaviousAIEnemyStat_3.Idle;
        objController = base.gameObject.GetComponent<HLEnemy_3>();
        destination = Vector3.zero;
    }
    void Update()
    {
        NextStep();
    }

    public override void SetStat(System.Object status, System.Object data = null)
    {
        // Unboxing through Int32 accepts either a boxed int or a boxed value of this enum.
        Stat = (HLBehaviousAIEnemyStat_3)(Int32)status;
        statData = data;
    }
    public override System.Object GetStat()
    {
        return Stat ;
    }

    public override void SetTarget(GameObject target)
    {
        this.Target = target;
        objController = base.gameObject.GetComponent<HLEnemy_3>();
    }
    public override void NextStep()
    {
        if (Stat == HLBehaviousAIEnemyStat_3.Idle)
        {
            AIIdle();
        }
        else if (Stat == HLBehaviousAIEnemyStat_3.Chase)
        {
            AIChase((GameObject)statData);
        }
        else if (Stat == HLBehaviousAIEnemyStat_3.Move)
        {
            AIMove(statData);
        }
        else if (Stat == HLBehaviousAIEnemyStat_3.Attack)
        {
            // Attack faces Target, so Target must be non-null, then continues with the chase logic
            // using statData as the target.
            this.transform.LookAt(Target.transform.position);
            AIChase((GameObject)statData);
        }
        else if (Stat == HLBehaviousAIEnemyStat_3.pratolling)
        {
            AIPratolling();
        }
        else if (Stat == HLBehaviousAIEnemyStat_3.Jump)
        {
            AIJump();
        }
        else if (Stat == HLBehaviousAIEnemyStat_3.RunAway)
        {
            AIRunAway();
        }
    }

    void AIMove(System.Object data)
    {
        objController.AutoMoveTo((Vector3)data);
    }

    void AIIdle()
    {
        objController.Idle();
    }

    /// <summary>  
    /// 追击  
    /// </summary>  
    void AIChase(GameObject target)
    {
        // Setting the patrol cooldown to zero means the next patrol call picks a new destination
        // immediately.
        pratrolCD = 0;
        Stat = HLBehaviousAIEnemyStat_3.Chase;
        Target = target;
        float distance = Vector3.Distance(this.transform.position, Target.transform.position);

        // For example, with AttackDistance 1 and AttackCD 2, an enemy at 0.8 units whose last
        // attack was 2.5 s ago attacks; at 1.5 s since the last attack it keeps chasing.
        if (distance < AttackDistance && Time.time - lastAttack > AttackCD)
        {
            AIAttack(target);
        }
        else if(objController.IsMarmot && !underGround)
        {
            if(!startOutGround)
            {
                objController.Burrow();
                startOutGround = true;
            }
        }
        else
        {
            objController.Chase(target);
        }
        //跑走
        if(CanRunAway && objController.HPPercentage <= RunAwayBloodPercent)
        {

            SetRunAwayDestination();
            SetStat(HLBehaviousAIEnemyStat_3.RunAway);
            return;
        }
    }

    void AIAttack(GameObject target)
    {
        // An underground marmot surfaces instead of attacking. lastAttack is left unchanged, so
        // the attack is tried again on the next in-range frame.
        if (objController.IsMarmot && underGround)
        {
            if (startOutGround)
            {
                objController.OutGround();
                startOutGround = false;
            }
            return;
        }
        objController.Attack(target);
        lastAttack = Time.time;
        Stat = HLBehaviousAIEnemyStat_3.Attack;
    }

    void AIPratolling()
    {
        // The chase target is cleared on every patrol frame.
        base.gameObject.GetComponent<HLCreature>().SetChaseTarget(null);
        // Above ground, nextPratrolTime becomes the current time, so the next destination comes
        // after pratrolCD seconds. When a marmot burrows, nextPratrolTime becomes -pratrolCD; for
        // example, with a cooldown of 3 the test Time.time + 3 >= 3 holds, so a new destination is
        // rolled on the next call.
        if ((Time.time - nextPratrolTime) >= pratrolCD)
        {
            pratrolCD = HLUtil.Random(MinPratrolCD, MaxPratrolCD);
            Int32 distance = HLUtil.Random(MinPratrolDisdance, MaxPratrolDisdance);
            // The rolled distance is passed as both range arguments.
            List<HLBlock> Blocks = HLSingleton<HLMapController>.Instance.GetBlocksInRange(this.transform.position, HLMapGenerator.HLMapElementType.Ground, distance, distance);
            if (Blocks != null && Blocks.Count > 0)
            {
                Int32 randIndex = HLUtil.Random(0, Blocks.Count);
                this.destination = Blocks[randIndex].gameObject.transform.position;
                if (objController.IsMarmot && !underGround)
                {
                    if (!startOutGround)
                    {
                        objController.Burrow();
                        startOutGround = true;
                    }
                    nextPratrolTime = -pratrolCD;
                    
                }
                else
                {
                    objController.Move(this.destination);
                    nextPratrolTime = Time.time;
                }
            }
        }

        // On arrival within 0.1 units, an underground marmot surfaces and any other enemy idles.
        if(Vector3.Distance(this.destination, this.transform.position) <= 0.1f)
        {
            if (objController.IsMarmot && underGround)
            {
                if (startOutGround)
                {
                    objController.OutGround();
                    startOutGround = false;
                }
            }
            else
            {
                AIIdle();
            }
        }
    }
   
    void AIJump()
    {
    }
    void AIRunAway()
    {
        // SummonEnemy is called on every frame in which the enemy is within 0.1 units of the
        // destination while Stat stays RunAway.
        if (Vector3.Distance(this.destination, this.transform.position) <= 0.1f)
        {
            this.objController.SummonEnemy();
        }
        else
        {
            this.objController.Move(this.destination);
        }
    }

    private void SetRunAwayDestination()
    {
            // If no block is returned, destination keeps its previous value: Vector3.zero from
            // Awake, or the last patrol point.
            List<HLBlock> Blocks = HLSingleton<HLMapController>.Instance.GetBlocksInRange(this.transform.position,
                                                                                            HLMapGenerator.HLMapElementType.Ground,
                                                                                            7,
                                                                                            6);
            if (Blocks != null && Blocks.Count > 0)
            {
                Int32 randIndex = HLUtil.Random(0, Blocks.Count);
                this.destination = Blocks[randIndex].gameObject.transform.position;
            }
    }

    //召唤经灵
    private void SpawnEnemy(GameObject enemy)
    {
        
            // If no ground block is found, the created object is neither positioned nor added to
            // the scene controller.
            List<HLBlock> Blocks = HLSingleton<HLMapController>.Instance.GetBlocksInRange(this.transform.position,
                                                                                            HLMapGenerator.HLMapElementType.Ground,
                                                                                            2,
                                                                                            2);
            if (Blocks != null && Blocks.Count > 0)
            {
                Int32 randIndex = HLUtil.Random(0, Blocks.Count);
                enemy.transform.position = Blocks[randIndex].gameObject.transform.position;
                HLSingleton<HLSceneController>.Instance.AddObject(enemy, HLSceneController.LayerType.Enemy);
            }
    }

    #region 经灵召唤功能
    //召唤权重总和
    private int GetAllOverWeigh()
    {
        int sum = 0;
        for (int i = 0; i < this.SummonListWeigh.Count; i++ )
        {
            sum += this.SummonListWeigh[i];
        }
        return sum;
    }
    //执行召唤功能
    public void AISummon()
    {
        // Turning off CanRunAway stops AIChase from switching to RunAway again.
        CanRunAway = false;
        int count = HLUtil.Random(MinCount, MaxCount);
        for (int j = 0; j < count; j++)
        {
            // Weighted pick: with weights [3,1], a roll of 2 becomes -1 at entry 0 and picks it,
            // while a roll of 3 becomes 0, then -1 at entry 1, and picks entry 1.
            int randSeed = HLUtil.Random(0, GetAllOverWeigh());
            for (int i = 0; i < SummonList.Count; i++)
            {
                randSeed -= SummonListWeigh[i];
                if(randSeed < 0)
                {
                    GameObject createGo = HLSingleton<HLPrefabController>.Instance.GetInstance(SummonList[i]);
                    SpawnEnemy(createGo);
                    break;
                }
            }
        }
        // Returns to Idle after all summons have been attempted.
        SetStat(HLBehaviousAIEnemyStat_3.Idle);
    }
    #endregion
}
